/*
 * Handles the destruction of a rune stone reward obstacle. It has no death animation, so Enter
 * hides the root, marks its movement finished and plays the vanish effect at once, then runs
 * DeadEffect. For the switch and mushroom rune box subtypes, DeadEffect broadcasts a score event
 * to the owner of the sprite stamp on each linked object; other subtypes do nothing further.
 */
using System.Collections.Generic;

public class EState_Die_RuneStone : SpriteStateBase
{
    private EffectFactory mEftFactory;
    public SpriteUnit mSelfSpriteUnit;
    protected SStamp_RewardObstacle mRewardObstacleStamp;
    protected MapToUnitFactory mFactory;
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        // Create already marks the unit dead and turns off its trigger colliders, so they are off
        // before Enter runs.
        mSelfSpriteUnit.mIsDead = true;
        FalseAllCollider();

        MHGlobalData _data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = _data.mEftFactory;
        mRewardObstacleStamp = mSelfSpriteUnit.mSpriteStamp as SStamp_RewardObstacle;
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
    }
    protected void DeadEffect()
    {
        switch (mRewardObstacleStamp.mSubType)
        {
            case RewardObstacleSubType.RuneBox_Switch:
                {
                    BorCastEvent();
                    break;
                }
            case RewardObstacleSubType.RuneBox_Mushroom:
                {

                    BorCastEvent();
                    break;
                }
        }
    }
    //rewarebox事件广播
    protected void BorCastEvent()
    {
        UnityEngine.GameObject[] _goArr = mRewardObstacleStamp.mLinkObj;
        // One event instance is shared by every linked object's broadcast.
        Event_RewardSpiceal_GetScore _ivent = new Event_RewardSpiceal_GetScore();
        for (int i = 0; i < _goArr.Length; i++)
        {
            SpriteStampBase _spriteStamp = _goArr[i].GetComponent<SpriteStampBase>();
            // A linked object with no SpriteStampBase is logged and skipped, so the rest still
            // receive the event.
            if (_spriteStamp == null)
            {
                UnityEngine.Debug.LogError("特殊事件触发错误.."+_goArr[i].name+" 上没有组件.");
                continue;
            }
            else
            {
                //在这里统一对Sprite做出效果
                _spriteStamp.mOwner.BroadCastEvent(_ivent);
            }
        }
    }

    protected void FalseAllCollider()
    {
        List<TriggerColliderStamp> _lists = ToolsEx.FindScriptInChilds<TriggerColliderStamp>(mSelfSpriteUnit.mRoot);
        for (int i = 0; i < _lists.Count; i++)
        {
            _lists[i].gameObject.SetActive(false);
        }
    }
    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mSelfSpriteUnit.mIsDead = true;
        mSelfSpriteUnit.mRoot.gameObject.SetActive(false);
        mSelfSpriteUnit.mIsEndMove = true;
        mEftFactory.PlayEffectByConfig(mSelfSpriteUnit.mSpriteStamp, mSelfSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish);
        DeadEffect();

    }
    
    
    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
