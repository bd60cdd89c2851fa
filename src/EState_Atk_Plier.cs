/*
 * Gives an enemy a speed burst each time its idle animation raises an atk event. The move
 * handler's speed jumps to four times its starting value and falls linearly back over 0.8 seconds.
 * The tween writes the speed every frame through ValueEvent and is advanced only by Update.
 */
using UnityEngine;

public class EState_Atk_Plier : SpriteStateBase 
{

	public SpriteUnit mSpriteUnit;
	protected MapToUnitFactory mFactory;
	protected ValueTween mValueTween;
	protected EH_2DMoveToPlayer mMovebase;
	protected float mOrgSpeed;
	protected float mMaxSpeed;
	protected float mReduceTime;

	public EState_Atk_Plier () {}
	
	[EventMethod(EventOrder.eEvt_Normal)]
	protected void AnimationEvent(Event_LegayAnimation_Event _event)
	{
		if (_event.mState == eAnimationState.idle && _event.mEvent == eAnimationEventType.atk)
		{
			ReStartSpeed();
		}
	}
	
	public override void Create (SpriteBase _entity)
	{
		base.Create (_entity);
        mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.SetUpEventListen();
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
		mValueTween = new ValueTween();
		mMovebase = mSpriteUnit.GetEntityHandler<EH_2DMoveToPlayer>();
		mMovebase.mRotateSpeed = 320;
		// mOrgSpeed is read once here, so it is the base that every burst returns to.
		mOrgSpeed = mMovebase.mSpeed;
		// With a starting speed of 100, a burst starts at 400 and is back down to 250 after 0.4
		// seconds.
		mMaxSpeed = mOrgSpeed * 4;
		mReduceTime = 0.8f;
	}

	protected void ReStartSpeed()
	{
		mValueTween.Start(mMaxSpeed, mOrgSpeed, mReduceTime, ValueEvent, EaseType.linear);
	}

	protected void ValueEvent(float _value, bool isDone)
	{
		mMovebase.mSpeed = _value;
	}

	public override bool CanExit (SpriteStateBase _data)
	{
		return true;
	}

	public override void Enter ()
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
	}

	public override void Exit ()
	{
		mSpriteUnit.RemoveEventListener(this);
		mSpriteUnit = null;
		mFactory = null;
		mValueTween = null;
	}

	public override void Update ()
	{
		base.Update ();
		mValueTween.Update();
	}
}
