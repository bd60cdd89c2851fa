/*
 * Turns a cactus into a reward tied to its linked objects. CreateEnd builds a dead collection over
 * the stamp's linked objects. When its callback fires, the cactus plays its dead animation, is
 * killed by touch, broadcasts the special-score event, shows a hit effect and plays the trigger
 * sound.
 */
using UnityEngine;
/// <summary>
/// 仙人掌，fruit到2，1的变化
/// </summary>
public class EH_SP_CactusFlower : SpriteHandler
{
    protected SpriteUnit mUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    protected UnitDeadCollection mUnitTriggerDeadCollect;

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
    }
    public override void CreateEnd()
    {
        //获取连接的物体
        mRewardSpecial = mUnit.mSpriteStamp as SStamp_RewardSpecial;
        GameObject[] tempobjs = mRewardSpecial.mLinkObjs;
        mUnitTriggerDeadCollect = new UnitDeadCollection();
        mUnitTriggerDeadCollect.Initialize(tempobjs, DeadTriggerObjEvent);
        mUnitTriggerDeadCollect.Create();
    }
    public void DeadTriggerObjEvent()
    {

        mUnit.mAnimator.PlayAnimationFade(eAnimationState.dead);

        mUnit.LifeInjured(eUnitDieType.Touch);

        EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });

        PlayHitEffect();
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,mUnit.mSpriteStamp, false);
    }
    protected void PlayHitEffect()
    {
        MHGlobalData tempglobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        GameObject tempobj = tempglobaldata.mEftFactory.PlayEffectByConfig(mUnit.mSpriteStamp, mUnit.mRoot.transform.position, eEffectType.Unit_Hit, false);

        // The effect is placed at the unit's position and copies the unit's local rotation.
        tempobj.transform.localRotation = mUnit.mRoot.transform.localRotation;
    }

    public override void Destory()
    {
        mUnit = null;
        mRewardSpecial =null;
        // Relies on CreateEnd having built the collection.
        mUnitTriggerDeadCollect.Destory();
        mUnitTriggerDeadCollect = null;
    }
    public override void Update()
    {
    }
    #endregion
}
