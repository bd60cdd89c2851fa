///EState_CommonDie
///自定义精灵，死亡行为状态，

using UnityEngine;
using Lib.BelveTixDevTools;
using DataBundle;
using System.Collections.Generic;

public class EState_CommonDie : SpriteStateBase
{
    public SpriteUnit mSpriteUnit;

    /// <summary>
    /// Selects which branch Enter takes and how AnimationEvent finishes.
    /// </summary>
    public eConfigDieType mDieType;

    /// <summary>
    /// 特效工厂
    /// </summary>
    private EffectFactory mEftFactory;

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);

        // Marked dead already in Create, and again in Enter.
        mSpriteUnit.mIsDead = true;

        //关闭碰撞
        FalseAllCollider();

        // Stops any running movement. The Simulation branch of Enter then starts its own hit-fly
        // motion.
        if (mSpriteUnit.mMoveBase != null)
        {
            mSpriteUnit.mMoveBase.StopMisstion();
        }
        MHGlobalData mGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = mGlobal.mEftFactory;
    }

    protected void FalseAllCollider()
    {
        // Deactivates the whole GameObject of every TriggerColliderStamp under the unit, not just
        // the component.
        List<TriggerColliderStamp> mList = ToolsEx.FindScriptInChilds<TriggerColliderStamp>(mSpriteUnit.mRoot);
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].gameObject.SetActive(false);
        }
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        mSpriteUnit.mIsDead = true;

        //播放动画
        switch (mDieType)
        {
            // Vanish finishes at once. The unit is hidden, the sound plays, and the vanish effect
            // plays at the unit's last position.
            case eConfigDieType.Vanish:
                {
                    //检查冰晶
                    CreateRewardFrezeCrystal();

                    mSpriteUnit.mRoot.gameObject.SetActive(false);

                    //播放音效
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_enemydispear);
                    mSpriteUnit.mIsEndMove = true;

                    //播放特效
                    mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
                        eEffectType.Unit_Vanish, false);
                }
                break;
            // Simulation knocks the unit along mDeadDirection with 500 and 0.35. Listening lets
            // MoveEnd finish the death when the motion-end event arrives.
            case eConfigDieType.Simulation:
                {
                    //改变状态
                    if (mSpriteUnit.mMoveBase != null)
                    {
                        mSpriteUnit.mMoveBase.StartHitFly(mSpriteUnit.mDeadDirection, 500f, 0.35f);
                    }

                    mSpriteUnit.AddEventListener(this);

                    //播放动画
                    mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
                }
                break;
            // ChangeState only plays the vanish effect, with true as the last argument. The unit
            // is not hidden and no listener is registered.
            case eConfigDieType.ChangeState:
                {
                    //播放特效
                    mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
                        eEffectType.Unit_Vanish, true);
                }
                break;
            // Animation waits for the dead animation. AnimationEvent then hides the unit and plays
            // the vanish effect.
            case eConfigDieType.Animation:
                {
                    mSpriteUnit.AddEventListener(this);
                    //播放动画
                    mSpriteUnit.mAnimator.SetUpEventListen();
                    mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
                }
                break;

            // PreEffectAnimation spawns the reward and the vanish effect first. AnimationEvent
            // later only hides the unit, because it plays the effect for the Animation type alone.
            case eConfigDieType.PreEffectAnimation:
                {
                    //检查遗物
                    CreateReward();

                    //播放特效
                    mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
                        eEffectType.Unit_Vanish, false);


                    mSpriteUnit.AddEventListener(this);
                    //播放动画
                    mSpriteUnit.mAnimator.SetUpEventListen();
                    mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
                }
                break;
        }
    }

    /// <summary>
    /// 冰晶花
    /// </summary>
    protected void CreateRewardFrezeCrystal()
    {
        // Acts only for SStamp_RewardSpecial configs with the FrezeCrystalFlower subtype. This
        // only plays a sound and spawns no item.
        SStamp_RewardSpecial config = mSpriteUnit.mSpriteStamp as SStamp_RewardSpecial;

        if(config != null)
        {
            if(config.mSubType == RewardSpecialSubType.FrezeCrystalFlower)
            {
                //播放掉血
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1,
                mSpriteUnit.mSpriteStamp, false);
            }
        }
    }

    //创建水晶虫奖励
    protected void CreateRewardCrystalBug()
    {
        // Acts only for SStamp_Enemy configs with the CrystalBug subtype. The value assist decides
        // the reward, and the fly-item system spawns it at the unit.
        SStamp_Enemy config = mSpriteUnit.mSpriteStamp as SStamp_Enemy;

        if (config != null)
        {
            if (config.mSubType == EnemySubType.CrystalBug)
            {
                GLP_GeneralHandler mGeneralHandler = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;

                RewardReturn criticalReward = mGeneralHandler.mValueAssist.GetRewardFromCrystalBug();

                //创建出来
                MHGlobalData mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                mGlobalData.mFlyItemSystem.CreateByRewardReturn(criticalReward,
                    mSpriteUnit.mRoot.transform.position, true, true);


                //播放掉血
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1,
                mSpriteUnit.mSpriteStamp, false);
            }
        }
    }

    /// <summary>
    /// 创建奖励
    /// </summary>
    protected void CreateReward()
    {
        SStamp_RewardObstacle config = mSpriteUnit.mSpriteStamp as SStamp_RewardObstacle;

        if (config != null)
        {
            if (config.mSubType == RewardObstacleSubType.CrystalBox)
            {
                MHGlobalData mGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                // In Single guide mode, a crystal box drops nothing.
                if (mGlobal.mLevelPreData.mGuideMode == eGuideType.Single)
                {
                    return;
                }

                GLP_GeneralHandler mGeneralHandler = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;

                RewardReturn criticalReward = mGeneralHandler.mValueAssist.GetRewardFromCrystalBox();

                //创建出来
                
                mGlobal.mFlyItemSystem.CreateByRewardReturn(criticalReward,
                    mSpriteUnit.mRoot.transform.position, true, true);
            }
        }
    }

    /// <summary>
    /// 物理碰撞事件结束，当作死亡处理，
    /// 用于僵尸虫
    /// </summary>
    /// <param name="_event"></param>
    [EventMethod(EventHandlerMode.EventMode)]
    protected void MoveEnd(Event_Entity_MotionMoveEnd _event)
    {
        // Ends the death whenever a motion-end event reaches this state. Along with hiding, the
        // sound and the effect, it also tries the crystal-bug reward.
        mSpriteUnit.mRoot.gameObject.SetActive(false);

        //播放音效
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_enemydispear);
        mSpriteUnit.mIsEndMove = true;
        mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
            eEffectType.Unit_Vanish, false);
        //创建奖励
        CreateRewardCrystalBug();
    }

    [EventMethod(EventHandlerMode.EventMode)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        // Any event from the dead animation ends the death. Other states are ignored.
        if (_event.mState == eAnimationState.dead)
        {
            mSpriteUnit.mRoot.gameObject.SetActive(false);

            //播放音效
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_enemydispear);
            mSpriteUnit.mIsEndMove = true;
            if (mDieType == eConfigDieType.Animation)
            {
                //播放消失特效
                mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position,
                eEffectType.Unit_Vanish, false);
            }
        }
    }

    public override void Exit()
    {
        // Unregisters even for types whose Enter never registered, such as Vanish and ChangeState.
        mSpriteUnit.RemoveEventListener(this);
    }

    /// <summary>
    /// Deaths finish through events, so nothing runs per frame.
    /// </summary>
    public override void Update()
    {

    }
}
