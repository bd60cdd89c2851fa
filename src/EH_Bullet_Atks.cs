/*
 * Connects collider triggers to a bullet scoring rule. Register adds a CommonColliderEvent to each
 * TriggerColliderStamp under the unit's root and routes its trigger callback to ColliderHitEvent.
 * That method acts only for the MagnetJellyfish harm type: if the hit object belongs to a
 * Reward_Special stamp of subtype FrezeCrystalFlower, a score event is broadcast on that reward's
 * owner. Register has to run before any hit, and mBulletStamp must already be set, because
 * ColliderHitEvent reads it without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using DevTools;

/// <summary>
/// 子弹
/// </summary>
public class EH_Bullet_Atks : SpriteHandler
{
    public SStamp_Bullet mBulletStamp;
    protected SpriteUnit mUnit;

    public List<CommonColliderEvent> mCommonColliderEvent;
    protected List<TriggerColliderStamp> mColliderStamp;
    public EH_Bullet_Atks()
    {

    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        // The cast gives null if the root is not a SpriteUnit, and mUnit.mRoot is read on the next
        // lines, so only SpriteUnit roots are supported.
        mUnit = _root as SpriteUnit;

        mCommonColliderEvent = new List<CommonColliderEvent>();
        mColliderStamp =  ToolsEx.FindScriptsInChild<TriggerColliderStamp>(mUnit.mRoot);
        for(int i =0;i < mColliderStamp.Count; i++)
        {
            CommonColliderEvent common = mColliderStamp[i].gameObject.AddComponent<CommonColliderEvent>();
            common.mTriggerCallBack = ColliderHitEvent;
            mCommonColliderEvent.Add(common);
        }
    }

    
    protected void ColliderHitEvent(Collider2D other)
    {
        if(mBulletStamp.mHarmType == BulletHarmType.MagnetJellyfish)
        {
            TriggerColliderStamp _colstamp = other.gameObject.GetComponent<TriggerColliderStamp>();
            if (_colstamp == null)
            {
                return;
            }
            SpriteStampBase _script = _colstamp.mSpriteStampBase;
            // A base type of Reward_Special is taken to mean the stamp is an SStamp_RewardSpecial.
            if (_script.mBaseType == eEditorSpriteType.Reward_Special)
            {
                SStamp_RewardSpecial _special = _script as SStamp_RewardSpecial;
                if (_special.mSubType == RewardSpecialSubType.FrezeCrystalFlower)
                {
                    Event_RewardSpiceal_GetScore _add = new Event_RewardSpiceal_GetScore ();
                    // The event goes to the reward's owner, not to this bullet's entity.
                    _script.mOwner.BroadCastEvent(_add);
                }
            }
        }
    }
    public override void CreateEnd()
    {
    }

    public void DeadTriggerObjEvent()
    {
       
    }

    public override void Destory()
    {
        mUnit = null;
    }

    public override void Update()
    {
        
    }
}
