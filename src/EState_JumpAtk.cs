/*
 * Runs a small enemy's timed jump attack. A TimeTick set to the shooter's shoot time starts the
 * attack clip. That clip's events fire a bullet, spawn jump and landing effects with sound at the
 * LandPos child, and at the end return to idle and rearm the timer. The cycle repeats for as long
 * as Update ticks the timer.
 */
using UnityEngine; using System.Collections;
using GameCmd;
using DevTools;
using Games.GlobeDefine;
using Games.Arpg_Section;

/// <summary>
/// 小怪跳跃攻击
/// </summary>
public class EState_JumpAtk : SpriteStateBase
{
	public SpriteUnit mSpriteUnit;
    protected MHGlobalData mGlobaldata;
	protected MapToUnitFactory mFactory;
    protected EffectFactory mEftFactory;
    protected TimeTick mTimeTick;
    protected GameObject mJumpPos;

	[EventMethod(GameEvent.LegayAnimation_Event)]
	protected void AnimationEvent(Event_LegayAnimation_Event _event)
	{
		// Only attack-clip events matter. The end check comes after the string checks, so an event
		// tagged jump or land is never treated as the end.
		if (_event.mState == eAnimationState.attack)
		{
			if (_event.mEvent == eAnimationEventType.atk)
			{
				ShooterAtkTime();
			}
			if (_event.mStr == "jump")
            {
                GameObject eft= mGlobaldata.mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, this.mJumpPos.transform.position, eEffectType.Unit_BackUp1);
                // The effect takes the unit's root rotation so it faces the same way as the enemy.
                eft.transform.localRotation = mSpriteUnit.mRoot.transform.localRotation;
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1, mSpriteUnit.mSpriteStamp);
            }
            else if (_event.mStr == "land")
            {
                GameObject eft= mGlobaldata.mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, this.mJumpPos.transform.position, eEffectType.Unit_BackUp2);
                eft.transform.localRotation = mSpriteUnit.mRoot.transform.localRotation;
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1, mSpriteUnit.mSpriteStamp);
            }
            else if (_event.mEvent == eAnimationEventType.end)
            {
                mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
                TimeRestart();
            }

		}

	}

	protected void ShooterAtkTime()
	{
		mFactory.CreateBulletFromShooter(mSpriteUnit, mSpriteUnit.mShooterData, Vector3.zero);
		ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound, mSpriteUnit.mSpriteStamp);
    }

	//--------------------------------------------------------------
	/**IState*/
	public override void Create(SpriteBase _entity)
	{
		base.Create(_entity);
		// AlwaysAnimate keeps the clip, and so its events, running off-screen; the attack cycle
		// depends on those events.
		mSpriteUnit.mAnimator.mAnimator.cullingType = AnimationCullingType.AlwaysAnimate;
		mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.SetUpEventListen();
		MHMap mMap = ToolInterface.GetMoudleHandler<MHMap>();
		mFactory = mMap.SecrtionMgr.UnitFactory;
        mEftFactory = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().mEftFactory;
		mTimeTick = new TimeTick();
        mJumpPos = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "LandPos").gameObject;
        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
    }

    public override bool CanExit(SpriteStateBase _data)
	{
		return true;
	}
    public override void Enter()
    {
        // Enter arms the first countdown; the attack clip's end event arms each later one.
        TimeRestart();
    }

	protected void TimeRestart()
	{
		// One-shot countdown of the shooter's shoot time; when it expires, the attack clip starts.
		mTimeTick.Init(mSpriteUnit.mShooterData.mShootTime, new TimeCallBack(TimeEndEventCall), 1, false);
		mTimeTick.Start();
	}

	protected void TimeEndEventCall(TimeTick _tt)
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
    }

    public override void Exit()
	{
		mSpriteUnit.RemoveEventListener(this);
		mSpriteUnit = null;
		mFactory = null;
        mEftFactory = null;
        mTimeTick.Destory();
		mTimeTick = null;
    }

	public override void Update()
	{
		base.Update();
		mTimeTick.Update();
	}
}
