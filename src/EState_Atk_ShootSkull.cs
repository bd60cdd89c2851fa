/*
 * Runs a flying skull through numbered stages advanced by GoToNextState. Enter moves to stage 1,
 * which parks the unit past the right side and slides it in over 0.5 seconds, after an optional
 * delay. The end of the slide moves to stage 2, which plays the attack and waits
 * mShootData.mWaitTime. Stage 3 injures the unit and shows the dead effect. One wait timer and one
 * position tween are shared between stages, and both advance in Update.
 */
using UnityEngine;
/// <summary>
/// 右侧飞行骷髅头
/// </summary>
public class EState_Atk_ShootSkull : SpriteStateBase
{
    public SpriteUnit mSpriteUnit;
    protected SpriteShootData mShootData;
    protected int mState;
    protected MHUnit mUnit;
    protected SpritePair mSpritePair;
    protected TimeTick mWaitTime;
    protected ValueTween mPosTween;
    protected float mWaitX;
    protected float mOutX;
    protected GameObject mEftIdle;
    protected GameObject mEftAttack;
    protected GameObject mEftDead;
    public EState_Atk_ShootSkull(){}

    protected void GoToNextState()
    {
        // mState starts at 0 in Create, so the first call enters stage 1; a call past stage 3
        // matches no case and does nothing.
        mState++;
        switch(mState)
        {
            case 1:
                State1Start();
                break;
            case 2:
                State2Start();
                break;
            case 3:
                mSpriteUnit.LifeInjured(eUnitDieType.None);
                mEftDead.SetActive(true);
                break;
        }
    }

    protected void State1Start()
    {
        GraphTools.Set2DPosLocal(mSpriteUnit.mRoot, mWaitX, mShootData.mPosY);
        // A delay of 0.01 seconds or less skips the timer and starts the slide at once.
        if (mShootData.mDlayShowTime <= 0.01)
        {
            mPosTween.Start(mWaitX, mOutX, 0.5f, MoveTweenEvent, EaseType.linear);
        }
        else
        {
            mWaitTime.Init(mShootData.mDlayShowTime, State1WaitTime, 1, false);
            mWaitTime.Start();
        }
    }

    protected void State1WaitTime(TimeTick _tt)
    {
        mPosTween.Start(mWaitX, mOutX, 0.5f, MoveTweenEvent, EaseType.linear);
    }

    protected void MoveTweenEvent(float _value, bool isDone)
    {
        Vector3 _rootPos = mSpriteUnit.mRoot.transform.localPosition;
        _rootPos.x = _value;
        mSpriteUnit.mRoot.transform.localPosition = _rootPos;
        // Only the final tween callback plays the trigger sound and advances the stage.
        if (isDone)
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,
				mSpriteUnit.mSpriteStamp, false);
            GoToNextState();
        }
    }

    protected void State2Start()
    {
        mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
        mWaitTime.Init(mShootData.mWaitTime, State2WaitTime, 1, false);
        mWaitTime.Start();
    }

    protected void State2WaitTime(TimeTick _tt)
    {
        GoToNextState();
    }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mSpritePair = mUnit.mainPlayer;
        mState = 0;
        mShootData = mSpriteUnit.mSpriteShootData;
        mWaitTime = new TimeTick();
        mPosTween = new ValueTween();
        // These are local x positions: with a screen width of 1280, mWaitX is 840 and mOutX is
        // 540, so the skull starts 200 units beyond the half-width and ends 100 inside it.
        mWaitX = DisplayTool.mScreenWidth * 0.5f + 200;
        mOutX = DisplayTool.mScreenWidth * 0.5f - 100;
        mEftIdle = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "kulou_idle").gameObject;
        mEftAttack = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "kulou_attack").gameObject;
        mEftDead = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "kulou_dead").gameObject;
        // The dead effect stays hidden until stage 3 turns it on.
        mEftDead.SetActive(false);
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
        mEftIdle.SetActive(true);
        GoToNextState();
    }

    public override void Exit()
    {
        mEftIdle.SetActive(false);
        mSpriteUnit = null;
        mWaitTime.Destory();
        mWaitTime = null;
        mPosTween = null;
    }

    public override void Update()
    {
        base.Update();
        // The null checks let Update run after Exit has cleared both fields.
        if (mWaitTime != null) mWaitTime.Update();
        if (mPosTween != null) mPosTween.Update();
    }
}
