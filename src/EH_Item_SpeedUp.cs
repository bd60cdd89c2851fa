/// <summary>
/// 加速补充
/// </summary>
public class EH_Item_SpeedUp : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    /// <summary>
    /// 触发
    /// </summary>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        // Each hit-trigger-sparkle event broadcasts a SpeedUp take-item event, passes 1.5 to the
        // camera mover's SpeedUp and then kills this unit by touch.
        EventInterface.BroadCastEvent(new Event_Item_TakeItem() { mItemType = ItemSubType.SpeedUp });
        MHCameraMove tempcamemove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        tempcamemove.SpeedUp(1.5f);
        mSelfUnit.LifeInjured(eUnitDieType.Touch);
    }

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        // Register must run before the sparkle event arrives, since the event handler reads this
        // unit.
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
