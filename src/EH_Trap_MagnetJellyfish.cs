/*
 * Runs a trap that sticks to a player and then explodes. mState tracks the phase: 0 is idle, 1 is
 * attached and counting down, and 2 is spent. A hit trigger in state 0 stops its movement, snaps
 * it to the hitting player with a random offset, shows the alarm, plays sounds and starts a
 * 1.5-second timer. That timer starts the attack animation and a 1-second timer, which then hides
 * the root, fires a bullet, injures the unit and stops the looping alarm. A jump hit in state 1
 * detaches it once, but the timers keep running, so it still explodes.
 */
using UnityEngine;

/// <summary>
/// 电磁海蜇
/// </summary>
public class EH_Trap_MagnetJellyfish : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected MapToUnitFactory mFactory;
    protected int mState;
    protected bool mIsPaste;
    protected float mZValue;
    protected SpritePlayer mFollowPlayer;
    protected Vector3 mPastePos;
    protected TimeTick mTimeTick;
    protected TimeTick mAtkTimeTick;

	protected GameObject mAlarm;
	protected AudioMono mAlarmAudio;


    protected bool mIsTakeOut;

    [EventMethod(EventFilterType.unlimit)]
    protected void HitJumpStart(Event_PairState_HitJumpStart _hitStart) 
    {
        if (mState == 1 && !mIsTakeOut)
        {
            // mIsTakeOut makes the detach happen only once. Clearing mIsPaste stops Update from
            // snapping the trap back onto the player.
            mIsTakeOut = true;
            mIsPaste = false;
            Vector3 newPosition = mSelfUnit.mRoot.transform.position;

            if (mFollowPlayer != null)
            {
                newPosition.x = mFollowPlayer.mRoot.transform.position.x + 50f;
            }
            mSelfUnit.mRoot.transform.position = newPosition;
        }
    }
    [EventMethod(EventFilterType.unlimit)]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        if (mState != 0)
        {
            return;
        }
        mState = 1;
        mSelfUnit.mMoveBase.StopMove();
        mSelfUnit.mMoveBase.StopMisstion();
        mFollowPlayer = _trigger.mHitPlayer;

        // Random.Range with integers gives x and y offsets from -50 to 49 around the player.
        mPastePos.x = Random.Range(-50, 50);
        mPastePos.y = Random.Range(-50, 50);
        // The trap sits 50 below the player's z so that its depth is separate from the player's.
        mZValue = mFollowPlayer.mRoot.transform.position.z - 50f;


        mTimeTick.Init(1.5f, PreTimeEnd);
        mTimeTick.Start();

        mIsPaste = true;

        mAlarm.SetActive(true);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp);
        // Keeps a handle to the looping back sound so that ClearAudio can stop it later.
        mAlarmAudio = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1, mSelfUnit.mSpriteStamp,true);
    }

 
    protected void PreTimeEnd(TimeTick _tt) 
    {
        mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
        mAtkTimeTick.Init(1f, AttackTimeEnd);
        mAtkTimeTick.Start();
    }

    protected void AttackTimeEnd(TimeTick _tt) 
    {
        mSelfUnit.mRoot.SetActive(false);
        // State 2 stops Update from ticking timers or following the player.
        mState = 2;
        SpriteUnit bullet = mFactory.CreateBulletFromShooter(mSelfUnit, mSelfUnit.mShooterData, mSelfUnit.mRoot.transform.position);
        mSelfUnit.LifeInjured(eUnitDieType.None);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.AttackSound, mSelfUnit.mSpriteStamp);
        ClearAudio();
    }

	protected void ClearAudio()
	{
		// Clearing the handle makes repeated calls harmless.
		if(mAlarmAudio != null)
		{
			mAlarmAudio.Stop();
			mAlarmAudio = null;
		}
	}

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mState = 0;
        mTimeTick = new TimeTick();
        mAtkTimeTick = new TimeTick();
        // Registering lets the EventMethod handlers receive events. Destory unregisters.
        EventInterface.RegistEventListener(this);

        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;

        // Register expects a child named Alarm under the unit root.
        mAlarm = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "Alarm").gameObject;
        mAlarm.SetActive(false);

        mIsTakeOut = false;
    }

    public override void CreateEnd()
    {
    }

    public override void Destory()
    {
		ClearAudio();
        mSelfUnit = null;
        EventInterface.UnRegistEventListener(this);
        mTimeTick.Destory();
        mTimeTick = null;
        mAtkTimeTick.Destory();
        mAtkTimeTick = null;
        mFollowPlayer = null;
    }

    public override void Update()
    {
        if (mState == 1)
        {
            mTimeTick.Update();
            mAtkTimeTick.Update();

            if (mIsPaste)
            {
                // While attached, the trap is placed at the player's position plus the fixed
                // random offset and z every frame.
                Vector3 source = mFollowPlayer.mRoot.transform.position;
                source.x += mPastePos.x;
                source.y += mPastePos.y;
                source.z = mZValue;
                mSelfUnit.mRoot.transform.position = source;
            }
        }

		// Whenever the root is inactive, including after the explosion, any looping alarm sound is
		// stopped.
		if (!mSelfUnit.mRoot.activeInHierarchy) 
		{
			ClearAudio();
		}
    }
}
