/*
 * Turns a trap into a repeating shooter. A trigger-sparkle event starts a one-shot TimeTick of the
 * stamp's shoot time. Each time the tick expires, a bullet is created at the unit's position and
 * the tick is re-armed, so firing continues at a fixed interval until the handler is destroyed.
 */
using UnityEngine;
//******************************
//EH_Trap_FireMove
//脚本：火炎放射器
//******************************

public class EH_Trap_FireMove : SpriteHandler
{
    protected SpriteUnit mSelfUnit;

    protected MapToUnitFactory mFactory;
    protected EffectFactory mEftFactory;
    protected TimeTick mAtkTimeTick;
    protected SBS_Shooter mShooterStamp;
    protected bool mIsTrigger;

    public EH_Trap_FireMove()
    { }

    //========================================
    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        // With no shooter data the trigger is ignored, mIsTrigger stays false and Update never
        // ticks.
        if (mShooterStamp != null)
        {
            mIsTrigger = true;
            mAtkTimeTick = new TimeTick();
            mAtkTimeTick.Init(mShooterStamp.mShootTime, AttackTimeEnd, 1);
            mAtkTimeTick.Start();
        }
    }

    protected void AttackTimeEnd(TimeTick _tt)
    {
        SpriteUnit unit = mFactory.CreateBulletFromShooter(mSelfUnit, mSelfUnit.mShooterData, mSelfUnit.mRoot.transform.position);
        // Re-initialising the same tick inside its own callback restarts the interval. A later
        // trigger would replace the tick with a new one.
        mAtkTimeTick.Init(mShooterStamp.mShootTime, AttackTimeEnd, 1);
        mAtkTimeTick.Start();
    }


    //========================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mIsTrigger = false;
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;
        mShooterStamp = mSelfUnit.mShooterData;
    }

    //创建结束
    public override void CreateEnd()
    {

    }


    //注销
    public override void Destory()
    {
        mSelfUnit = null;
        if (mAtkTimeTick != null)
        {
            mAtkTimeTick.Destory();
            mAtkTimeTick = null;
        }
    }

    //更新
    public override void Update()
    {
        if (mIsTrigger)
        {
            mAtkTimeTick.Update();
        }
    }


}
