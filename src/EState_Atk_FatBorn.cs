/*
 * Makes an enemy spawn a sub-object near a child marker named BronPos, over and over. A TimeTick
 * plays the born animation after mBroenTimeMax seconds; it is started on Enter and again after
 * each spawn. The born animation's atk event restarts the timer and spawns, and its end event
 * falls back to idle. Create must run first, since it registers the listener, enables animator
 * events and looks up the factory, marker and timer.
 */
using UnityEngine;

public class EState_Atk_FatBorn : SpriteStateBase 
{
	public SpriteUnit mSpriteUnit;
	protected MHGlobalData mGlobaldata;
    protected MapToUnitFactory mFactory;
	protected GameObject mBronPos;
	protected TimeTick mBronTime;
	protected float mBroenTimeMax = 2;
	
	public EState_Atk_FatBorn () {}

	[EventMethod(EventOrder.eEvt_Normal)]
	protected void AnimationEvent(Event_LegayAnimation_Event _event)
	{
		// Events from any other animation state are ignored.
		if (_event.mState == eAnimationState.born)
		{
			if (_event.mEvent == eAnimationEventType.atk)
			{
				ReStartSpeed();
				CreateSubCreater();
			}else if(_event.mEvent == eAnimationEventType.end){
				mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
			}
		}
	}

	protected void CreateSubCreater()
	{
		SBS_Shooter shooter = mSpriteUnit.mShooterData;
		Vector2 borpos = mBronPos.transform.position;
		// The loop body runs once per call. Each spawn is offset by an integer Random.Range, from
		// -100 up to but not including 100 in x, and from -100 up to but not including 0 in y. An
		// effect plays at the same spot.
		for (int i = 0; i < 1; i++)
		{
			Vector2 pos = borpos;
			pos.x += Random.Range (-100, 100);
			pos.y += Random.Range (-100, 0);
			
            mFactory.CreateSubObjects (pos, shooter.mShootAtk, mSpriteUnit);
			mGlobaldata.mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp,pos,eEffectType.Unit_BackUp1,false);
		}
		ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
			mSpriteUnit.mSpriteStamp, false);
	}

	protected void ReStartSpeed()
	{
		// Re-initialising the same TimeTick reuses it, so the next born animation comes
		// mBroenTimeMax (2) seconds from now.
		mBronTime.Init(mBroenTimeMax, ValueEvent, 1, false);
		mBronTime.Start();
	}
	
	public override void Create (SpriteBase _entity)
	{
		base.Create (_entity);
        mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.SetUpEventListen();
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
		mBronPos = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "BronPos").gameObject;
		mBronTime = new TimeTick();
		mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
	}

	protected void ValueEvent(TimeTick _tt)
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.born);
	}

	public override bool CanExit (SpriteStateBase _data)
	{
		return true;
	}

	public override void Enter ()
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
		ReStartSpeed();
	}

	public override void Exit ()
	{
		mSpriteUnit.RemoveEventListener(this);
		mSpriteUnit = null;
		mBronPos = null;
		mFactory = null;
		mBronTime.Destory();
		mBronTime = null;
	}

	public override void Update ()
	{
		base.Update ();
		mBronTime.Update();
	}
}
