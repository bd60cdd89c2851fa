/*
 * Drives the on-screen challenge indicator in the main game UI, for one running EH_Challenge at a
 * time. Init finds the challenge widgets and effect templates under the main UI and hooks the
 * challenge animation's event callback. ActiveChallenge claims the single slot, broadcasts a start
 * event and picks the icon; StartToPlayChallenge then plays the start effect and animation. When
 * that animation reports "start", the challenge's timer begins and Update is registered per frame
 * to fill and tint the time ring. ExitChallenge plays success or failure feedback, may fly out a
 * reward, frees the slot and broadcasts an end event, after which Update unregisters itself.
 */
using System;
using DevTools;
using UnityEngine;

public class ChallengeMgr
{
	protected UI_Game_MainUI mMainUI;
	/// <summary>
	/// The challenge being shown; null means the slot is free, and ActiveChallenge refuses another
	/// while this is set.
	/// </summary>
	protected EH_Challenge mRunChallenge;
	protected GameObject mChallengeRoot;
	protected AnimationEventCall mAnimationEventCall;
	protected GameObject mTimeRing;
	protected Renderer mTimeRingReder;
	protected BreatheTween mBreatheTween;
	protected tk2dSprite mIconSpr;
    /// <summary>
    /// Set to 0 when play starts, 2 once the start animation event arrives and the timer runs, and
    /// 3 on exit.
    /// </summary>
    protected int mChallengeState;

    /// <summary>
    /// Animation names passed to PlayAnimation and compared with the event's animation name in
    /// AnimationEventCall.
    /// </summary>
    protected const string mChallengeStart = "start";
    protected const string mChallengeSusseed = "susseed";
    protected const string mChallengeFail = "fail";

    /// <summary>
    /// Sprite names for the icon, chosen by the challenge's logic type in ActiveChallenge.
    /// </summary>
    protected const string mCha_AtkEnemy = "Cha_AtkEnemy";
    protected const string mCha_ClampEnemy = "Cha_ClampEnemy";
    protected const string mCha_GetReward = "Cha_GetReward";
    protected const string mCha_HitJump = "Cha_HitJump";
    protected const string mCha_NoHurt = "Cha_NoHurt";

    /// <summary>
    /// Hidden templates that PlayEffect clones, so the templates themselves stay inactive and
    /// reusable.
    /// </summary>
    protected GameObject mEftStart;
    protected GameObject mEftSusseed;
    protected GameObject mEftFail;

	public ChallengeMgr ()
	{
	}

    /// <summary>
    /// Must run after the main game UI exists, because every widget is looked up under its root by
    /// child name.
    /// </summary>
    public void Init()
    {
		mRunChallenge = null;
		MHUIMgr tMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
		mMainUI = tMgr.GetUI (eUIType.Game_MainUI) as UI_Game_MainUI;
		mChallengeRoot = mMainUI.mRoot.FindScriptInChild<Transform> ("ChallengeRoot").gameObject;
		mAnimationEventCall = mChallengeRoot.FindScriptInChild<AnimationEventCall> ("challenge");
		mTimeRing = mChallengeRoot.FindScriptInChild<Transform> ("TimeRing").gameObject;
		mIconSpr = mChallengeRoot.FindScriptInChild<tk2dSprite> ("IconRoot");

        GameObject tEffectRoot = mChallengeRoot.FindScriptInChild<Transform>("EffectRoot").gameObject;
        mEftStart = tEffectRoot.FindScriptInChild<Transform>("UI_tiaozhan_start").gameObject;
        mEftSusseed = tEffectRoot.FindScriptInChild<Transform>("UI_tiaozhan_susseed").gameObject;
        mEftFail = tEffectRoot.FindScriptInChild<Transform>("UI_tiaozhan_fail").gameObject;

        mEftStart.SetActive(false);
        mEftSusseed.SetActive(false);
        mEftFail.SetActive(false);

		mTimeRingReder = mTimeRing.GetComponent<Renderer> ();
		mBreatheTween = new BreatheTween ();
        // Routes the challenge animator's events here; the start event is what actually starts the
        // countdown.
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
        mChallengeState = 0;

    }
    /// <summary>
    /// Receives an event type and animation name from the AnimationEventCall component, so the
    /// timer waits until the start animation signals.
    /// </summary>
    protected void AnimationEventCall(string _type,string _animationName)
    {
        if (_animationName == mChallengeStart)
        {
            // The challenge may have exited before the start animation fired; this stops a cleared
            // challenge from being timed.
            if (mRunChallenge != null)
            {
                mChallengeState = 2;
                mRunChallenge.StartToTimeCount();
				// Tweens from 0 to 0.65 over 0.5 with linear easing; Update feeds its value into
				// the ring's _AlphaColor each frame.
				mBreatheTween.Start(0f,0.65f,0.5f,EaseType.linear);
				// Update keeps running each frame until it sees no running challenge and sets mEnd
				// to remove itself.
				TimeInterface.AddFrame(Update);
            }
        }
        else if (_animationName == mChallengeSusseed)
        {
            if (_type == "get")
            {
            }
        }
        else if (_animationName == mChallengeFail)
        {

        }
    }
	/// <summary>
	/// Renderer.material gives this renderer its own material instance, so these shader values do
	/// not change the shared material.
	/// </summary>
	protected void SetTimeRingScale(float _time,float _Colorvalue)
	{
        Material tMat = mTimeRingReder.material;
        tMat.SetFloat("_Alpha", _time);
        tMat.SetFloat("_AlphaColor", _Colorvalue);
	}


    /// <summary>
    /// Returns false and changes nothing while another challenge runs. A logic type outside the
    /// five cases leaves the icon's previous sprite.
    /// </summary>
    public bool ActiveChallenge(EH_Challenge _challenge)
    {
        if (mRunChallenge != null)
        {
            return false;
        }

        mRunChallenge = _challenge;

        Event_Game_ChallengeStart tEvent = new Event_Game_ChallengeStart();
        tEvent.mChallenge = _challenge;
        EventInterface.BroadCastEvent(tEvent);


		switch(_challenge.mChallengeStamp.mLogicType)
		{
			case eChallengeLogicType.NoHurt:mIconSpr.SetSprite(mCha_NoHurt);break;
			case eChallengeLogicType.HitJump:mIconSpr.SetSprite(mCha_HitJump);break;
			case eChallengeLogicType.GetReward:mIconSpr.SetSprite(mCha_GetReward);break;
			case eChallengeLogicType.ClampEnemy:mIconSpr.SetSprite(mCha_ClampEnemy);break;
			case eChallengeLogicType.AtkEnemy:mIconSpr.SetSprite(mCha_AtkEnemy);break;
		}

        MHGlobalData tMhData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        tMhData.PlayAudio(eSoundPlay.g_challengestart, false);

        return true;
    }

    /// <summary>
    /// Ignores any challenge other than the one accepted by ActiveChallenge, so callers must
    /// activate first.
    /// </summary>
    public void StartToPlayChallenge(EH_Challenge _challenge)
    {
        if (mRunChallenge != _challenge)
        {
            return;
        }

        PlayEffect(mEftStart);
        mAnimationEventCall.PlayAnimation(mChallengeStart);

        mChallengeState = 0;
		// Starts the ring empty and untinted; it stays so until the start animation event launches
		// the timer.
		SetTimeRingScale (0f, 0f);
    }
    /// <summary>
    /// Clones the hidden template as a sibling at the same world position and enables its
    /// particles; the clone is not destroyed here.
    /// </summary>
    protected void PlayEffect(GameObject _eft)
    {
        GameObject tEft = GameObject.Instantiate(_eft) as GameObject;
        tEft.SetActive(true);
        tEft.transform.parent = _eft.transform.parent;
        tEft.transform.position = _eft.transform.position;

        tEft.SetObjParticleSystemEnable(true);
    }

    /// <summary>
    /// Only acts for the running challenge. A ResultState of 1 takes the success path; any other
    /// value plays the failure feedback.
    /// </summary>
    public void ExitChallenge(EH_Challenge _challenge)
    {
        if (mRunChallenge != null && mRunChallenge == _challenge)
        {
            mChallengeState = 3;

            if (mRunChallenge.ResultState == 1)
            {
                PlayEffect(mEftSusseed);
                mAnimationEventCall.PlayAnimation(mChallengeSusseed);

                MHGlobalData tMhData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                // No reward fly-out when the level's guide mode is Single.
                if (tMhData.mLevelPreData.mGuideMode != eGuideType.Single)
                {
                    CreateReward();
                }

                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_challengegood, false);
            }
            else
            {
                PlayEffect(mEftFail);
                mAnimationEventCall.PlayAnimation(mChallengeFail);

                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_challengefail, false);
            }

            // Freeing the slot lets ActiveChallenge accept a new challenge and makes Update
            // unregister on its next tick.
            mRunChallenge = null;

            Event_Game_ChallengeEnd tEvent = new Event_Game_ChallengeEnd();
            tEvent.mChallenge = _challenge;
            EventInterface.BroadCastEvent(tEvent);

        }

    }
	/// <summary>
	/// Asks the game's value helper for the challenge reward and flies it from the time ring
	/// without camera conversion, toward the main UI, delayed, with out sounds.
	/// </summary>
	protected void CreateReward()
	{
		GLP_GeneralHandler tGlp = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;
		RewardReturn tReturn = tGlp.mValueAssist.GetRewardFromChallenge();
        MHGlobalData tMhData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		tMhData.mFlyItemSystem.CreateByRewardReturn(tReturn,mTimeRing.transform.position,false,true,true,true);

	}
    public void Update(TimeTick _tt)
    {
        if (mRunChallenge == null)
        {
			_tt.mEnd = true;
            return;
        }

        // Fraction of time used, assuming a nonzero mMaxTime: with mMaxTime 10 and leftTime 7.5,
        // 7.5 / 10 = 0.75, giving a ring value of 0.25.
        float tValue = mRunChallenge.mTimeLeft.leftTime / mRunChallenge.mTimeLeft.mMaxTime;
        tValue = 1f - tValue;

		mBreatheTween.Update();
		SetTimeRingScale(tValue,mBreatheTween.Value);
    }
    /// <summary>
    /// Only drops the running challenge; no end event is broadcast, and Update unregisters on its
    /// next tick.
    /// </summary>
    public void Destory()
    {
        mRunChallenge = null;
    }
}
