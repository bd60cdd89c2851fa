/*
 * Drives a falling icicle trap. A trigger-sparkle event plays the attack animation, an appear
 * effect and the trigger sound, and the attack animation's end event sets mIsDown so that Update
 * drops the unit straight down. Until then, Update lowers the stamp's trigger distance according
 * to the player pair's vertical distance.
 */
using UnityEngine;

public class EH_Trap_IceGland : SpriteHandler
{
    protected MHGlobalData mGlobaldata; 
    protected SpriteUnit mSelfUnit;
    protected SBS_SpriteActionTriggerStamp mActionStamp;
    protected SpritePair mPair;
    protected bool mIsDown;
    protected float mOrgDistance;
    /// <summary>
    /// Fall speed in units per second, scaled each frame by TimeMgr.deltaTime.
    /// </summary>
    protected float mDownSpeed = 1000f;
    public EH_Trap_IceGland()
    { }

    //=================================
    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        mSelfUnit.mAnimator.PlayAnimation(eAnimationState.attack);
        mGlobaldata.mEftFactory.PlayEffectByConfig(mSelfUnit.mSpriteStamp, mSelfUnit.mRoot.transform.position, eEffectType.Unit_Appear);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp);
    }

    [EventMethod(Event_LegayAnimation_Event.TYPE)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        if (_event.mState == eAnimationState.attack && _event.mEvent == eAnimationEventType.end)
        {
            mIsDown = true;
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.AttackSound, mSelfUnit.mSpriteStamp);
        }
    }

    //================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mSelfUnit.mAnimator.SetUpEventListen();
        mIsDown = false;
        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        MHUnit mHUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mPair = mHUnit.mainPlayer;
    }

    //创建结束
    public override void CreateEnd()
    {
        SStamp_Trap mStampTrap = mSelfUnit.mSpriteStamp as SStamp_Trap;
        mActionStamp = mStampTrap.mTrgger;
        // The original trigger distance is kept so that each frame's adjustment starts from it
        // instead of compounding.
        mOrgDistance = mActionStamp.mTirggerDistance;
    }


    //注销
    public override void Destory()
    {
        mSelfUnit = null;
    }

    //更新
    public override void Update()
    {
        if (mIsDown)
        {
            Vector3 pos = mSelfUnit.mRoot.transform.position;
            pos.y -= mDownSpeed * TimeMgr.deltaTime;
            mSelfUnit.mRoot.transform.position = pos;
        }
        else
        {
            float pairY = mPair.mRoot.transform.position.y;
            float posY = mSelfUnit.mRoot.transform.position.y;
            // The vertical gap, capped at 500, lowers the trigger distance by a tenth of itself. A
            // gap of 300 gives mOrgDistance - 30, and any gap of 500 or more gives mOrgDistance -
            // 50. The shared stamp object itself is modified.
            float distance =Mathf.Abs(pairY-posY);

            if (distance > 500)
            {
                distance = 500;
            }
            mActionStamp.mTirggerDistance = mOrgDistance - distance * 0.1f;
        }
    }


}
