/*
 * Controls a growing tree trap built from a DynamicCreateBase child. On a trigger-sparkle event
 * the tree starts growing while a tween scales it from 0.6 to 1 over its grow time. When its
 * reward is collected, the tree shrinks to 0.1, its 2D colliders are turned off, an optional
 * BodyCollider child is switched on and a game counter is increased. When the shrink finishes, a
 * sub-object is spawned from the stamp's first linked object. Update drives the one shared tween.
 */
using UnityEngine;

public class EH_Trap_GrowTree : SpriteHandler
{
    public SStamp_Trap mStampTrap;
    protected SpriteUnit mUnit;
    protected DynamicCreateBase mDynamicCreateBase;      //动态创建单位

    protected ValueTween mScaleTween;
    protected MapToUnitFactory mFactory;
    protected GameObject mBodyCollider;     //主体碰撞

    protected int mState;

    public EH_Trap_GrowTree()
    { }

    //============================
    [EventMethod(Event_RewardSpiceal_GetScore.TYPE)]  //已收集到的奖励的物体触发
    protected void RewardSpicealEvent(Event_RewardSpiceal_GetScore _trigger)
    {
        // The shrink starts from the current X scale, so a tree collected mid-growth shrinks from
        // whatever size it had reached, over 0.75 with an ease-in-out-back curve.
        mScaleTween.Start(mDynamicCreateBase.gameObject.transform.localScale.x, 0.1f, 0.75f, new Event_ValueCount(HeightDispearEventBack), EaseType.easeInOutBack);
        if (mBodyCollider != null)
        {
            mBodyCollider.SetActive(true);
        }
       
        mDynamicCreateBase.mPolygonCollider2D.enabled = false;
        
        Collider2D collider2D = mDynamicCreateBase.GetComponent<Collider2D>();
        collider2D.enabled = false;
        MHGame mhGame = ToolInterface.GetMoudleHandler<MHGame>();
        // Each collected tree adds one to the game's mL2Thorns run counter.
        mhGame.mGLP_General.mGameRunData.mL2Thorns++;
    }


    [EventMethod(Event_Sprite_HitTriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
    }

    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        mDynamicCreateBase.StartGrow();
        float val = mDynamicCreateBase.mGrowTime;
        mScaleTween.Start(0.6f, 1, val, new Event_ValueCount(HeightGrowEventBack), EaseType.linear);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mUnit.mSpriteStamp);
    }

    protected void HeightDispearEventBack(float _value, bool isDone)
    {
        mDynamicCreateBase.gameObject.transform.localScale = new Vector3(_value, _value, _value);
        // The sub-object is spawned only on the final tween step, so it appears once, after the
        // tree has shrunk.
        if (isDone)
        {
            SStamp_Trap stampTrap = mUnit.mSpriteStamp as SStamp_Trap;
            if (stampTrap.mLinkObj.Length> 0 )
            {
                GameObject leaf = stampTrap.mLinkObj[0];
                if (leaf != null)
                {
                    Vector3 pos = mUnit.mRoot.transform.position;
                    SpriteUnit subUnit = mFactory.CreateSubObjects(pos, leaf, mUnit);
                    if (subUnit != null)
                    {
                        Vector3 finPos = subUnit.mRoot.transform.position;
                        // The spawned object keeps the tree's depth while taking its other
                        // coordinates from the factory, and it copies the tree's local rotation.
                        finPos.z = pos.z;
                        subUnit.mRoot.transform.position = finPos;
                        subUnit.mRoot.transform.localRotation = mUnit.mRoot.transform.localRotation;
                    }
                }
            }
        }
    }

    protected void HeightGrowEventBack(float _value, bool isDone)
    {
        mDynamicCreateBase.gameObject.transform.localScale = new Vector3(_value, _value, _value);
    }

    //================================
    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
        mDynamicCreateBase = mUnit.mRoot.FindScriptInChild<DynamicCreateBase>("DynamicTree");
        mScaleTween = new ValueTween();
        // mStampTrap is a public field that is not set in this class, so it must be assigned
        // before Register. Its mValue drives the tree's initial creation.
        mDynamicCreateBase.CreateByExiten(mStampTrap.mValue);
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
        // BodyCollider is optional and starts inactive. It is enabled only once the reward has
        // been collected.
        Transform bodyCollider = mUnit.mRoot.FindScriptInChild<Transform>("BodyCollider");
        if (bodyCollider != null)
        {
            mBodyCollider = bodyCollider.gameObject;
            mBodyCollider.SetActive(false);
        }
    }

    //创建结束
    public override void CreateEnd()
    {

    }


    //注销
    public override void Destory()
    {
        mUnit = null;
        mDynamicCreateBase = null;
        mScaleTween = null;
    }

    //更新
    public override void Update()
    {
        mScaleTween.Update();
    }


}
