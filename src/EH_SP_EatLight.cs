/*
 * A reward sprite that stays hidden until a reward-special get-score event arrives. Register
 * disables its BodyCollider child; ActiveThis re-enables it, fades into goout and plays an appear
 * effect, and idle follows when goout ends. A trigger-sparkle event plays the dead animation,
 * broadcasts the special-score event with the stamp read in CreateEnd, and plays a hit effect and
 * the trigger sound.
 */
using UnityEngine;
/// <summary>
/// 吃光粉，用于特殊奖励的获取
/// </summary>
public class EH_SP_EatLight : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    protected TriggerColliderStamp mColliderStamp;
    [EventMethod]
    protected void RewardSpicealEvent(Event_RewardSpiceal_GetScore _trigger)
    {
        // Every event of this type activates the sprite; the event's contents are not checked.
        ActiveThis();
    }

    /// <summary>
    /// 所在的引子被触发
    /// </summary>
    /// <param name="_trigger"></param>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        mSelfUnit.mAnimator.PlayAnimation(eAnimationState.dead);

        EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });
        PlayHitEffect();
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,mSelfUnit.mSpriteStamp, false);
    }

    
    [EventMethod]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        if (_event.mState == eAnimationState.goout)
        {
            if (_event.mEvent == eAnimationEventType.end)
            {
                // Needs the animation event listening set up in Register.
                mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
            }
        }
    }

    protected void PlayApearEffect()
    {
        // Both effects are placed at the first TriggerColliderStamp found under the root.
        TriggerColliderStamp tempcol = ToolsEx.FindScriptInChild<TriggerColliderStamp>(mSelfUnit.mRoot);

        MHGlobalData tempglobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        GameObject tempobj = tempglobaldata.mEftFactory.PlayEffectByConfig(mSelfUnit.mSpriteStamp, tempcol.gameObject.transform.position, eEffectType.Unit_BackUp1, false);

    }
    protected void PlayHitEffect()
    {
        TriggerColliderStamp tempcol = ToolsEx.FindScriptInChild<TriggerColliderStamp>(mSelfUnit.mRoot);
        MHGlobalData tempglobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        GameObject tempobj = tempglobaldata.mEftFactory.PlayEffectByConfig(mSelfUnit.mSpriteStamp, tempcol.gameObject.transform.position, eEffectType.Unit_Hit, false);
    }
    protected void ActiveThis()
    {
        mColliderStamp.gameObject.SetActive(true);

        mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.goout);

        PlayApearEffect();

    }
    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        // The body collider object starts inactive and is re-enabled only by ActiveThis.
        mColliderStamp = ToolsEx.FindScriptInChild<TriggerColliderStamp>(mSelfUnit.mRoot,"BodyCollider");
        mColliderStamp.gameObject.SetActive(false);
        mSelfUnit.mAnimator.SetUpEventListen();
    }
    public override void CreateEnd()
    {
        // The as-cast yields null for any other stamp type, and the score event then carries null.
        mRewardSpecial = mSelfUnit.mSpriteStamp as SStamp_RewardSpecial;
    }
    public void DeadTriggerObjEvent()
    {

    }

    public override void Destory()
    {
        mSelfUnit = null;
        mRewardSpecial = null;
    }
    public override void Update()
    {
    }
    #endregion
}
