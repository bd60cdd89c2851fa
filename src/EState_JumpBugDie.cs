/*
 * Kills a jumping enemy: flags it dead and stops it, knocks it away from the main player, and when
 * that flight ends, hides it behind a vanish effect.
 */
using UnityEngine;
using Games.GlobeDefine;
using Games.LogicObj;

public class EState_JumpBugDie : SpriteStateBase 
{
	public SpriteUnit mSpriteUnit;
    

    private EffectFactory mEftFactory;

    #region IState
    public override void Create(SpriteBase _entity)
	{
		base.Create(_entity);
		mSpriteUnit.mIsDead = true;
		if (mSpriteUnit.mMoveBase != null)
		{
			mSpriteUnit.mMoveBase.StopMisstion();
		}
        MHGlobalData mHand = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = mHand.mEftFactory;
	}

	public override bool CanExit(SpriteStateBase _data)
	{
		return true;
	}

    public override void Enter()
	{
		mSpriteUnit.mIsDead = true;
		// The root jumps to the TriggerCollider child's position first, so the flight starts from
		// there.
		GameObject mTriggerObj = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "TriggerCollider").gameObject;
		mSpriteUnit.mRoot.transform.position = mTriggerObj.transform.position;
		MHUnit mUnitHandle = ToolInterface.GetMoudleHandler<MHUnit>();
		SpritePair mPair = mUnitHandle.mainPlayer;
		// Points from the player to the enemy; Unity's Normalize gives a zero vector if the two
		// positions are the same.
		Vector3 mFlyDirect = mSpriteUnit.mRoot.transform.position - mPair.mRoot.transform.position;
		mFlyDirect.Normalize();
		mSpriteUnit.mMoveBase.StartHitFly(mFlyDirect, 500, 0.35f);
		mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
    }

    [EventMethod(GameEvent.Entity_MotionMoveEnd)]
	protected void MoveEnd(Event_Entity_MotionMoveEnd _event)
	{
		// Runs when the flight ends. Hiding does not move the root, so the vanish effect appears
		// where the flight stopped.
		mSpriteUnit.mRoot.gameObject.SetActive(false);
        mSpriteUnit.mIsEndMove = true;
        mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish);
    }

	public override void Exit()
	{
		
	}

	public override void Update()
	{
	}
	#endregion
}
