/*
 * On a trigger-sparkle event, hides the first linked object of the unit's stamp and spawns an
 * advanced crystal at its position with a fresh EH_2DHitSprite handler. It then plays the dead
 * animation, kills the unit by touch, and shows the hit effect, score event and sound.
 */
using UnityEngine;
/// <summary>
/// 水晶花：触发后隐藏连接物体，并在其位置生成高级水晶
/// </summary>
public class EH_SP_CrystalFlower : SpriteHandler
{
    protected SpriteUnit mUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    /// <summary>
    /// 触发
    /// </summary>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        // The stamp is read at event time. A stamp that is not a SStamp_RewardSpecial, or a null
        // or empty link list, makes the event do nothing.
        mRewardSpecial = mUnit.mSpriteStamp as SStamp_RewardSpecial;
        if (mRewardSpecial == null)
        {
            return;
        }

        if (mRewardSpecial.mLinkObjs != null && mRewardSpecial.mLinkObjs.Length > 0)
        {
            // Only the first linked object is used; any others are left alone.
            GameObject tempobj = mRewardSpecial.mLinkObjs[0];
            tempobj.SetActive(false);
            Vector3 tempPos = tempobj.transform.position;

            MHMap tempmap = ToolInterface.GetMoudleHandler<MHMap>();
            SpriteUnit tempcommobj = tempmap.SecrtionMgr.UnitFactory.CreateCommonObjectsForUnit(mUnit, eCommonObjs.AdvancedCrystal, tempPos, false);
            // The handler is initialised with the new crystal before being attached to it.
            EH_2DHitSprite tempstamp = new EH_2DHitSprite();
            tempstamp.Init(tempcommobj);
            tempcommobj.AddSpriteHandler(tempstamp, true);
            //播放动画
            mUnit.mAnimator.PlayAnimationFade(eAnimationState.dead);
            mUnit.LifeInjured(eUnitDieType.Touch);
            PlayHitEffect();
            EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,mUnit.mSpriteStamp, false);
        }

    }
    
    protected void PlayHitEffect()
    {
        // The hit effect is placed at the EftPos child rather than at the unit root.
        GameObject tempeftpos = ToolsEx.FindScriptInChild<Transform>(mUnit.mRoot, "EftPos").gameObject;

        MHGlobalData tempglobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        GameObject tempobj = tempglobaldata.mEftFactory.PlayEffectByConfig(mUnit.mSpriteStamp, tempeftpos.transform.position, eEffectType.Unit_Hit, false);
    }

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
    }
    public override void CreateEnd()
    {
        
    }
    public override void Destory()
    {
        mUnit = null;
        mRewardSpecial = null;
    }
    public override void Update()
    {
    }
    #endregion
}
