///EState_CommonAtk
///自定义精灵，攻击状态，此状态不自动使用

using UnityEngine;
using Lib.BelveTixDevTools;
using DataBundle;
using TELBENIX;

public class EState_CommonAtk : SpriteStateBase
{
    public SpriteUnit mSpriteUnit;

    /// <summary>
    /// Only eConfigAtkType.Shooter enables the animation events, the timer, the fire-effect and the
    /// shooting chain.
    /// </summary>
    public eConfigAtkType mAtkType;

    /// <summary>
    /// Created only by Enter for Shooter, and null otherwise, so Update and Exit skip it.
    /// </summary>
    protected TimeTick mAtkTimetick;

    protected MapToUnitFactory mFactory;

    protected EffectFactory mEftFactory;

    protected MHUnit mUnits;

    /// <summary>
    /// 动画事件
    /// </summary>
    /// <param name="_event"></param>
    [EventMethod(EventHandlerMode.EventMode)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        // Only events from the attack animation are handled. Its atk event fires a bullet, and its
        // end event returns to idle and, for Shooter, rearms the timer.
        if (_event.mState == eAnimationState.attack)
        {
            //射击
            if (_event.mEvent == eAnimationEventType.atk)
            {
                ShooterAtkTime();
            }
            //结束
            else if (_event.mEvent == eAnimationEventType.end)
            {
                mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);

                if (mAtkType == eConfigAtkType.Shooter)
                {
                    StartTimeTick();
                }
            }
        }
    }

    /// <summary>
    /// 出现射击时机
    /// </summary>
    protected void ShooterAtkTime()
    {
        // Builds a bullet from this unit's shooter configuration, then plays the shoot sound.
        this.mFactory.CreateBulletFromShooter(mSpriteUnit, mSpriteUnit.mShooterData, Vector3.zero);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
            mSpriteUnit.mSpriteStamp, false);
    }

    protected void StartTimeTick()
    {
        // The wait comes from the shooter data's mShootTime, and the same TimeTick is
        // re-initialised on every call.
        mAtkTimetick.Init(mSpriteUnit.mShooterData.mShootTime, ShootTimeEnd, 1, false);

        mAtkTimetick.Start();
    }

    /// <summary>
    /// 发射时机结束
    /// </summary>
    /// <param name="_tt"></param>
    protected void ShootTimeEnd(TimeTick _tt)
    {
        Vector3 myPos = mSpriteUnit.mRoot.transform.position;
        Vector3 playerPos = mUnits.mainPlayer.mRoot.transform.position;

        // The unit attacks only while it is more than 250 to the right of the player. For example,
        // with the player at x 100, a unit at 400 attacks and a unit at 300 does not. This method
        // never rearms the timer itself.
        if(myPos.x > (playerPos.x + 250))
        {
            //修改
            if(mAtkType == eConfigAtkType.Shooter)
            {
                PlayOutEffect();
            }

            mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
        }
    }

    protected void PlayOutEffect()
    {
        MHGlobalData globalHandler = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        GameObject effectRoot = globalHandler.mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp,
            mSpriteUnit.mRoot.transform.position, eEffectType.Unit_BackUp1, false);

        // The effect may be null. When it is not, it is given the unit's local rotation so that
        // both face the same way.
        if(effectRoot != null)
        {
            effectRoot.transform.localRotation = mSpriteUnit.mRoot.transform.localRotation;
        }
    }

    //-------@End Custom Function

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);

        // Every attack type registers here, but only Shooter also sets up the animator's event
        // hookup.
        mSpriteUnit.AddEventListener(this);

        if (mAtkType == eConfigAtkType.Shooter)
        {
            mSpriteUnit.mAnimator.SetUpEventListen();
        }

        MHMap mMap = ToolInterface.GetMoudleHandler<MHMap>();

        mFactory = mMap.SecrtionMgr.UnitFactory;

        mEftFactory = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().mEftFactory;

        mUnits = ToolInterface.GetMoudleHandler<MHUnit>();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        if(mAtkType == eConfigAtkType.Shooter)
        {
            // A new timer is created on every Enter. The chain that follows is timer, then attack
            // animation, then end event, then timer again.
            mAtkTimetick = new TimeTick();

            StartTimeTick();
        }
    }

    public override void Exit()
    {
        mSpriteUnit.RemoveEventListener(this);

        mSpriteUnit = null;

        // Only Shooter creates a timer, so the other types skip this cleanup.
        if (mAtkTimetick != null)
        {
            mAtkTimetick.Destory();

            mAtkTimetick = null;
        }

        mFactory = null;

        mEftFactory = null;
    }

    public override void Update()
    {
        base.Update();

        if(mAtkTimetick != null)
        {
            mAtkTimetick.Update();
        }
    }
}
