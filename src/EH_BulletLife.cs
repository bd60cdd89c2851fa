/*
 * Ends a bullet unit when its lifetime counts down to zero in Update, or when Event_State_UnitDead
 * arrives. Both paths go through LifeEnd, which marks the unit dead and ended, then invalidates
 * it.
 */
using UnityEngine;

/// <summary>
/// 子弹生命周期：时间到或死亡后子弹消失
/// </summary>
public class EH_BulletLife : SpriteHandler
{
    public float mBulletLife;
    public SStamp_Bullet mBulletStamp;
    protected SpriteUnit mUnit;

    [EventMethod(typeof(Event_State_UnitDead))]
    protected void UnitDeadEvent(Event_State_UnitDead _dead)
    {
        LifeEnd();
    }

    protected void LifeEnd()
    {
        // mIsEndMove stops a second ending, such as a timeout arriving after death. Without a
        // SpriteUnit root, nothing happens.
        if (mUnit == null || mUnit.mIsEndMove)
        {
            return;
        }
        mUnit.mIsDead = true;
        mUnit.mIsEndMove = true;
        mUnit.SetInvalid();
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mUnit = _root as SpriteUnit;
    }

    public override void Destory()
    {
        base.Destory();
        mUnit = null;
        mBulletStamp = null;
    }

    public override void Update()
    {
        // A life of 0 or less means the bullet never times out.
        if (mBulletLife > 0)
        {
            mBulletLife -= TimeMgr.deltaTime;
            if (mBulletLife <= 0)
            {
                LifeEnd();
            }
        }
    }
}
