/*
 * Turns a reward crystal into a scoring explosion. When the collected-reward event arrives, the
 * unit is injured with a BOOM death type, its trigger and background sounds play from the unit's
 * stamp, and a special-score event carries the cached reward stamp.
 */
using UnityEngine;

public class EH_SP_FrezeCrystal : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected SStamp_RewardSpecial mRewardSpecial;

    public EH_SP_FrezeCrystal()
    { }

    //======================================
    [EventMethod(Event_RewardSpiceal_GetScore.TYPE)]  //已收集到的奖励的物体触发
    protected void RewardSpicealEvent(Event_RewardSpiceal_GetScore _trigger)
    {
        mSelfUnit.LifeInjured(eUnitDieType.BOOM);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.Backsound1, mSelfUnit.mSpriteStamp);
        EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });

    }

    //=====================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
    }

    //创建结束
    public override void CreateEnd()
    {
        // Register must run first so that mSelfUnit is set. For any other stamp type the as cast
        // leaves mRewardSpecial null, and the score event in RewardSpicealEvent would then carry
        // null.
        mRewardSpecial = mSelfUnit.mSpriteStamp as SStamp_RewardSpecial;
    }

    public void DeadTriggerObjEvent()
    {
    }

    //注销
    public override void Destory()
    {
        mSelfUnit = null;
        mRewardSpecial = null;
    }

    //更新
    public override void Update()
    {

    }


}
