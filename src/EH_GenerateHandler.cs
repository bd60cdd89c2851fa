/*
 * Spawns sub-objects from a unit once its trigger is active. On the first active frame, Update
 * creates a TimeTick using the interval and count from Init. Each tick calls ComeEvent, which
 * picks the next sub-object in rotation and asks the map's unit factory to create it at the unit's
 * position. Init must run before the trigger activates.
 */
using UnityEngine;

/// <summary>
/// 生成器：触发后每隔一段时间生成一个子物体，依次轮换
/// </summary>
public class EH_GenerateHandler : SpriteHandler
{
    protected SpriteUnit mUnit;
    protected float mComeTime;
    protected int mComeCount;
    protected GameObject[] mSubObjects;
    protected int mIndex;
    protected TimeTick mComeTick;

    public void Init(float _comeTime, int _comeCount, GameObject[] _subObjects)
    {
        mComeTime = _comeTime;
        mComeCount = _comeCount;
        mSubObjects = _subObjects;
        mIndex = 0;
    }

    protected void ComeEvent(TimeTick _tt)
    {
        // A dead unit skips the spawn.
        if (mUnit.mIsDead)
        {
            return;
        }
        // The index wraps with modulo, so three sub-objects spawn in the order 0, 1, 2, 0, and so
        // on.
        GameObject obj = mSubObjects[mIndex % mSubObjects.Length];
        mIndex++;
        MapToUnitFactory factory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
        factory.CreateSubObjects(mUnit.mRoot.transform.position, obj, mUnit);
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
    }

    public override void Destory()
    {
        base.Destory();
        if (mComeTick != null)
        {
            // Destroying the tick with the handler stops it from calling into the cleared unit.
            mComeTick.Destory();
            mComeTick = null;
        }
        mUnit = null;
        mSubObjects = null;
    }

    public override void Update()
    {
        // Nothing happens, and no tick is created, until the trigger is active.
        if (!mUnit.mTriggerActive)
        {
            return;
        }
        if (mComeTick == null)
        {
            mComeTick = new TimeTick();
            mComeTick.Init(mComeTime, ComeEvent, mComeCount, false);
            mComeTick.Start();
        }
        mComeTick.Update();
    }
}
