/*
 * Energy pickup. Each hit-trigger-sparkle event adds half of the main player's maximum energy (for
 * example, 50 for a maximum of 100), broadcasts an Enenger take-item event and kills its own unit
 * by touch.
 */
using UnityEngine;
/// <summary>
/// 能量补充
/// </summary>
public class EH_Item_Energy : SpriteHandler
{
    protected SpriteUnit mSelfUnit;

    /// <summary>
    /// 触发
    /// </summary>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        MHUnit tempunit = ToolInterface.GetMoudleHandler<MHUnit>();

        float tempallvalue = tempunit.mainPlayer.mPairData.mEnergyMax * 0.5f;

        tempunit.mainPlayer.mPairData.AddEnerger(tempallvalue);

        EventInterface.BroadCastEvent(new Event_Item_TakeItem() { mItemType = ItemSubType.Enenger });

        mSelfUnit.LifeInjured(eUnitDieType.Touch);
    }

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
    }
    public override void CreateEnd()
    {
    }
    public override void Destory()
    {
        mSelfUnit = null;
    }
    public override void Update()
    {
    }
    #endregion
}
