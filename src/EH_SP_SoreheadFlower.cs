/*
 * Drives a flower whose reward is tied to a linked object. On a trigger-sparkle event it plays the
 * dead clip on the legacy Animation of the first linked object, fades the unit to its dead state,
 * broadcasts a special-score event, applies a Touch death, and plays a hit effect and the trigger
 * sound. The hit effect is placed at the child transform named EftPos.
 */
using UnityEngine;

public class EH_SP_SoreheadFlower : SpriteHandler
{
    protected SpriteUnit mUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    public EH_SP_SoreheadFlower()
    { }

    //======================================
    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        mRewardSpecial = mUnit.mSpriteStamp as SStamp_RewardSpecial;
        if (mRewardSpecial == null)
        {
            return;
        }

        // The whole reaction, scoring included, needs at least one linked object. With a null or
        // empty mLinkObjs the trigger has no effect.
        if (mRewardSpecial.mLinkObjs != null && mRewardSpecial.mLinkObjs.Length > 0)
        {
            GameObject linkObj = mRewardSpecial.mLinkObjs[0];
            Animation anim = linkObj.GetComponent<Animation>();
            // The clip name is the enum name of eAnimationState.dead, so the linked object's
            // Animation needs a clip with exactly that name.
            anim.Play(eAnimationState.dead.ToString());

            mUnit.mAnimator.PlayAnimationFade(eAnimationState.dead);
            EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });
            mUnit.LifeInjured(eUnitDieType.Touch);

            PlayHitEffect();
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mUnit.mSpriteStamp);
        }  
    }

    protected void PlayHitEffect()
    {
        GameObject bornPosObj = mUnit.mRoot.FindScriptInChild<Transform>("EftPos").gameObject;
        MHGlobalData glp = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        //创建碰撞特效
        GameObject newObj = glp.mEftFactory.PlayEffectByConfig(mUnit.mSpriteStamp, bornPosObj.transform.position, eEffectType.Unit_Hit);
    }

    //=====================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;

    }

    //创建结束
    public override void CreateEnd()
    {

    }


    //注销
    public override void Destory()
    {
        mUnit = null;
        mRewardSpecial = null;
    }

    //更新
    public override void Update()
    {

    }


}
