/*
 * Makes a balloon trap shoot repeatedly once it has been triggered. The trigger event starts a
 * wait of mShootTime, and the end of that wait plays the attack animation. The animation's atk
 * event spawns a bullet, plays the attack sound and restarts the wait, while its end event returns
 * the balloon to idle. Register turns on animator event listening, which the AnimationEvent
 * handler relies on.
 */
using UnityEngine;


public class EH_Trap_SpitBalloon : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected MapToUnitFactory mFactory;
    protected EffectFactory mEftFactory;
    protected TimeTick mAtkTimeTick;
    protected SBS_Shooter mShooterStamp;
    protected bool mIsTrigger;



    [EventMethod(EventFilterType.unlimit)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        // Without shooter data the trap never starts its timer, so it never shoots. A repeated
        // trigger replaces the timer with a new one.
        if (mShooterStamp != null)
        {
            // mIsTrigger gates Update, because mAtkTimeTick stays null until the first trigger.
            mIsTrigger = true;
            mAtkTimeTick = new TimeTick();
            mAtkTimeTick.Init(mShooterStamp.mShootTime, AttackTimeEnd);
            mAtkTimeTick.Start();
        }
    }


    [EventMethod(EventFilterType.unlimit)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        if(_event.mState == eAnimationState.attack)
        {
            if (_event.mEvent == eAnimationEventType.atk)
            {
                SpriteUnit bullet = mFactory.CreateBulletFromShooter(mSelfUnit, mSelfUnit.mShooterData, mSelfUnit.mRoot.transform.position);
                
                // The wait restarts at the moment of firing, so the interval is measured from one
                // shot to the next, not from the end of the animation.
                mAtkTimeTick.Init(mShooterStamp.mShootTime, AttackTimeEnd);
                mAtkTimeTick.Start();

                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.AttackSound, mSelfUnit.mSpriteStamp);

            }
            else if(_event.mEvent == eAnimationEventType.end)
            {
                mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
            }
        }
    }

    protected void AttackTimeEnd(TimeTick _tt)
    {
        mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
    }


    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mSelfUnit.mAnimator.SetUpEventListen();
        mIsTrigger = false;
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
        mShooterStamp = mSelfUnit.mShooterData;
    }

    public override void CreateEnd()
    {
    }

    public override void Destory()
    {
        mSelfUnit = null;
        if(mAtkTimeTick != null)
        {
            mAtkTimeTick.Destory();
            mAtkTimeTick = null;
        }
    }

    public override void Update()
    {
        if (mIsTrigger)
        {
            mAtkTimeTick.Update();
        }

    }
}
