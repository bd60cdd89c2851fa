/*
 * Makes a trap flower that, when hit, plays its attack animation and then, on that animation's end
 * event, fires a fan of bullets from its ChallengePos child. The bullet count grows with the
 * level's run difficulty. The bullets are spread in a semicircle oriented by the flower's own
 * rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EH_Trap_BoomFlower : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected SBS_Shooter mShooterData;
    protected MapToUnitFactory mFactory;
    protected MHMap mMap;
    protected GameObject mChallengePos;

    public EH_Trap_BoomFlower()
    { }

    //=================================
    [EventMethod(Event_Sprite_HitTriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        mSelfUnit.mAnimator.PlayAnimation(eAnimationState.attack);
    }

    [EventMethod(Event_LegayAnimation_Event.TYPE)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        if (_event.mState == eAnimationState.attack && _event.mEvent == eAnimationEventType.end)
        {
            Shoot();
        }
    }

    //获取可发射的id
    protected int GetDifNumber()
    {
        // Maps run difficulty to a bullet count: 3 or less gives 3, 4 to 6 gives 4, and anything
        // higher gives 6. For example, difficulty 5 yields 4 bullets.
        int difi = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;

        if (difi <= 3)
            return 3;
        else if (difi <= 6)
            return 4;
        else
            return 6;
    }

    //发射
    protected void Shoot()
    {
        int num = GetDifNumber();
        List<SpriteUnit> targets = new List<SpriteUnit>();
        for (int i = 0; i < num; ++i)
        {
            // Every bullet starts from the same ChallengePos point, and ScatteringToSemicircle
            // then fans them out.
            SpriteUnit el = mFactory.CreateBulletFromShooter(mSelfUnit, mShooterData, mChallengePos.transform.position);

            targets.Add(el);
        }
        //发射器自身的角度
        Quaternion q = mSelfUnit.mRoot.transform.rotation;
        //以半圆的形式发射
        BulletEmitterFactory.ScatteringToSemicircle(targets, q);

        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp);
    }

    //================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mShooterData = mSelfUnit.mShooterData;
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mFactory = mMap.SecrtionMgr.UnitFactory;
        // This is set up before any trigger, because Shoot runs only from the animator's attack
        // end event.
        mSelfUnit.mAnimator.SetUpEventListen();

        // The ChallengePos child is required, since every bullet spawns at its position.
        mChallengePos = mSelfUnit.mRoot.FindScriptInChild<Transform>("ChallengePos").gameObject;
    }

    //创建结束
    public override void CreateEnd()
    {

    }


    //注销
    public override void Destory()
    {
        mSelfUnit = null;
        mMap = null;
        mFactory = null;
        mShooterData = null;
    }

    //更新
    public override void Update()
    {

    }


}
