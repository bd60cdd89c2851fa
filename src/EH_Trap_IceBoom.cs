/*
 * Makes an ice unit die when its linked objects are killed. CreateEnd builds a UnitDeadCollection
 * over the reward stamp's linked objects, with DeadTriggerObjEvent as the callback. That callback
 * fades the unit to dead, applies a Touch death and broadcasts a special-score event.
 */
using UnityEngine;

public class EH_Trap_IceBoom : SpriteHandler
{
    protected SpriteUnit mUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    protected UnitDeadCollection mUnitTriggerDeadCollect;
    public EH_Trap_IceBoom()
    { }

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
    }

    //创建结束
    public override void CreateEnd()
    {
        mRewardSpecial = mUnit.mSpriteStamp as SStamp_RewardSpecial;
        GameObject[] linkObjs = mRewardSpecial.mLinkObjs;

        mUnitTriggerDeadCollect = new UnitDeadCollection();
        mUnitTriggerDeadCollect.Initialize(linkObjs, DeadTriggerObjEvent);
        mUnitTriggerDeadCollect.Create();
    }

    public void DeadTriggerObjEvent()
    {
        mUnit.mAnimator.PlayAnimationFade(eAnimationState.dead);
        mUnit.LifeInjured(eUnitDieType.Touch);
        EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });
    }

    //注销
    public override void Destory()
    {
        mUnit = null;
        mRewardSpecial = null;
        // Destory relies on CreateEnd having run, since the collection is created only there.
        mUnitTriggerDeadCollect.Destory();
        mUnitTriggerDeadCollect = null;
    }

    //更新
    public override void Update()
    {

    }


}
