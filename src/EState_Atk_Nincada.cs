/*
 * Cycles an enemy between firing and waiting. Enter plays an appear effect and the goout
 * animation, then starts a timer of the shooter's mShootTime whose expiry plays the attack
 * animation. Animation events from attack or goout either fire a bullet (the atk event) or, for
 * any other event type, switch to idleout and restart the timer. Each cycle therefore takes the
 * shot interval plus the animation length. The timer advances only through Update.
 */
using UnityEngine;
using DevTools;

public class EState_Atk_Nincada : SpriteStateBase 
{
	public SpriteUnit mSpriteUnit;
	protected MapToUnitFactory mFactory;
	protected EffectFactory mEftFactory;
	protected TimeTick mTimeTick;

	public EState_Atk_Nincada () {}
	[EventMethod(EventOrder.eEvt_Normal)]
	protected void AnimationEvent(Event_LegayAnimation_Event _event)
	{
		// The entry animation and the attack animation feed the same handler, so an atk event
		// during goout also fires a bullet.
		if(_event.mState == eAnimationState.attack || _event.mState == eAnimationState.goout)
		{
			if(_event.mEvent == eAnimationEventType.atk)
			{
				ShooterAtkTime();
			}else{
				mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idleout);
				TimeRestart();
			}
		}
	}
	protected void PlayOutEffect()
	{
		MHGlobalData mData = ToolInterface.GetGlobleMoudleHandler <MHGlobalData>();
		GameObject eftObj = mData.mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
			eEffectType.Unit_BackUp1, false);
		// The effect copies the unit's local rotation so it faces the same way as the unit.
		eftObj.transform.localRotation = mSpriteUnit.mRoot.transform.localRotation;
		ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,
			mSpriteUnit.mSpriteStamp, false);
	}
	
	protected void ShooterAtkTime()
	{
		mFactory.CreateBulletFromShooter(mSpriteUnit, mSpriteUnit.mShooterData, Vector3.zero);
		ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
			mSpriteUnit.mSpriteStamp, false);
	}

	public override void Create (SpriteBase _entity)
	{
		base.Create (_entity);
        mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.SetUpEventListen();
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
		mEftFactory = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().mEftFactory;
		mTimeTick = new TimeTick();
	}

	public override bool CanExit (SpriteStateBase _data)
	{
		return true;
	}

	public override void Enter ()
	{
		PlayOutEffect();
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.goout);
		TimeRestart();
	}

	protected void TimeRestart()
	{
		// Restarting reuses the single TimeTick created in Create, with the interval taken from
		// the shooter data each time.
		mTimeTick.Init(mSpriteUnit.mShooterData.mShootTime, TimeEndEventCall,1,false);
		mTimeTick.Start();
	}

	protected void TimeEndEventCall(TimeTick _tt)
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
	}

	public override void Exit ()
	{
		mSpriteUnit.RemoveEventListener(this);
		mSpriteUnit = null;
		mFactory = null;
		mEftFactory = null;
		mTimeTick.Destory();
		mTimeTick = null;
	}

	public override void Update ()
	{
		base.Update ();
		mTimeTick.Update();
	}
}
