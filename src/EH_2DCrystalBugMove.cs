/*
 * Moves a crystal bug leftward using the base class's direction movement and makes it bob
 * vertically along a sampled animation path. Init records the starting world height. CreateEnd
 * fetches the FiremothMove collector and sets direction (-1,0,0); this must happen before
 * UpdateMove runs, which reads that collector. Each active Update first runs base movement, then,
 * unless the unit is dead, overwrites only the y coordinate.
 */
using UnityEngine;

/// <summary>
/// 水晶虫 飞虫的 移动
/// </summary>
public class EH_2DCrystalBugMove : EH_2DMoveBase
{
    private SpriteUnit mSpriteUnit;
    protected MHGlobalData mGlobalData;
    protected ADCollector mADCNormalfly;
    protected float mExeTime; // 执行上上下 移动的时间
    protected float mOrgHeight;//原始高度
    protected float mMaxTime = 5;//一个周期持续的时间
    protected float mMoveRange = 400f;//移动的范围

    public void Init(SpriteUnit _unit)
    {
        mSpriteUnit = _unit;
        mOrgHeight = mSpriteUnit.mRoot.transform.position.y;

        mExeTime = 0f;

    }

    public void UpdateMove()
    {
        // Elapsed time wraps within a 5-second cycle. For example, 4.99 plus a 0.02 step gives
        // 5.01, which wraps to 0.01 and samples at 0.002.
        mExeTime += TimeMgr.fiexeddeltaTime;

        if (mExeTime > mMaxTime)
        {
            mExeTime -= mMaxTime;
        }
        float sampleValue = mExeTime / mMaxTime;
        float valueLoop = sampleValue - Mathf.Floor(sampleValue);

        GameObject heightObj = mADCNormalfly.Sample(valueLoop);

        // The sampled object's local y is scaled by the 400 range and added to the original
        // height, so 0.5 lifts the bug 200 units. Because only y is replaced, the base class's
        // horizontal travel is kept.
        float height = mOrgHeight + heightObj.transform.localPosition.y * mMoveRange;
        Vector3 res = mSpriteUnit.mRoot.transform.position;
        res.y = height;
        mSpriteUnit.mRoot.transform.position = res;

    }

    public override void CreateEnd()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mADCNormalfly = mGlobalData.mADSampleMgr.GetADCollector(eAnimationData.FiremothMove.ToString());

        Vector3 direct = new Vector3(-1f, 0f, 0f);
        MoveDirectionInput(direct);

    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
    }

    public override void Destory()
    {
        base.Destory();
        mSpriteUnit = null;
    }

    public override void Update()
    {
        if (mSpriteUnit.mTriggerActive)
        {
            base.Update();
            //平移 + 上下 移动
            if (!mSpriteUnit.mIsDead)
            {
                UpdateMove();
            }
        }
    }

    public override void StopMisstion()
    {
        base.StopMisstion();
    }
}
