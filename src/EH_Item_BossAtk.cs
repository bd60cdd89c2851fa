/*
 * Makes a sprite a one-shot boss-attack item. The first hit-trigger-sparkle event broadcasts a
 * BOSSAtk take-item event, kills the unit by touch and plays a sound picked from the item stamp's
 * value. If the unit is dead by some other path, Update broadcasts the same event instead.
 * mIsTrigger, cleared in Register, lets only one of these paths send the event.
 */
using UnityEngine;
/// <summary>
/// Boss挑战神秘气体
/// </summary>

public class EH_Item_BossAtk : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected bool mIsTrigger;
    /// <summary>
    /// 触发
    /// </summary>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        if (!mIsTrigger)
        {
            EventInterface.BroadCastEvent(new Event_Item_TakeItem() { mItemType = ItemSubType.BOSSAtk });
            mSelfUnit.LifeInjured(eUnitDieType.Touch);
            // Set before the stamp lookup, so any later sparkle event or Update pass sees the item
            // as already taken.
            mIsTrigger = true;
            SStamp_Item tempstamp = mSelfUnit.mSpriteStamp as SStamp_Item;
            // The value is cast to int; anything other than 1, 2 or 3 plays no sound.
            switch ((int)tempstamp.mValue)
            {
                case 1:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_getitem, false);
                    break;
                case 2:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break1, false);
                    break;
                case 3:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break2, false);
                    break;
            }
        }
    }

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mIsTrigger = false;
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
        if (!mIsTrigger && mSelfUnit.mIsDead)
        {
            EventInterface.BroadCastEvent(new Event_Item_TakeItem() { mItemType = ItemSubType.BOSSAtk });
            mIsTrigger = true;
        }
    }
    #endregion
}
