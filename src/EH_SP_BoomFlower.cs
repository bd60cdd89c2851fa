/*
 * Makes a flower fire a spread of bullets. The attack animation starts either from a
 * hit-trigger-sparkle event or from the callback of the dead collection that CreateEnd builds over
 * the stamp's linked objects; the callback path also kills the unit by touch. When the attack
 * animation's end event arrives, Shoot creates a difficulty-based number of bullets at the
 * ChallengePos child and fans them over a semicircle using the unit's rotation. It then hides
 * TentacleTray, broadcasts the special-score event and plays the trigger sound.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 爆炸花，触发攻击
/// </summary>
public class EH_SP_BoomFlower : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected SStamp_RewardSpecial mRewardSpecial;
    protected UnitDeadCollection mUnitTriggerDeadCollect;

    protected SBS_Shooter mShooterData;

    protected MapToUnitFactory mFactory;
    protected MHMap mMap;
    protected GameObject mTentacleTray;
    protected GameObject mChallengePos;

    /// <summary>
    /// 触发
    /// </summary>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        mSelfUnit.mAnimator.PlayAnimation(eAnimationState.attack);
    }
    /// <summary>
    /// 动画事件
    /// </summary>
    /// <param name="_event"></param>
    [EventMethod]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        // Only the end of the attack animation fires; other states and event types are ignored.
        if (_event.mState == eAnimationState.attack)
        {
            if (_event.mEvent == eAnimationEventType.end)
            {
                Shoot();
            }
        }
    }

    /// <summary>
    /// 根据难度获取需要发射的数量
    /// </summary>
    /// <returns></returns>
    protected int GetDifNumber()
    {
        // Difficulty up to 4 gives 3 bullets, 5 to 8 gives 4, and above 8 gives 6, so difficulty 6
        // fires 4.
        int difnumber = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        if (difnumber <= 4)
        {
            return 3;
        }
        else if (difnumber <= 8)
        {
            return 4;
        }
        else
        {
            return 6;
        }
    }
    /// <summary>
    /// 发射
    /// </summary>
    protected void Shoot()
    {
        // 可以创建的子弹数目
        int createNumber = GetDifNumber();

        List<SpriteUnit> listUnit = new List<SpriteUnit>();
        //往一个方向单向发射
        for (int i = 0; i < createNumber; i++)
        {
            SpriteUnit tempbullet = mFactory.CreateBulletFromShooter(mSelfUnit, mShooterData, mChallengePos.transform.position);
            // Bullets the factory fails to create are skipped, so the fan may hold fewer than
            // requested.
            if (tempbullet != null)
            {
                listUnit.Add(tempbullet);
            }
        }

        Quaternion tempquaternion = mSelfUnit.mRoot.transform.rotation;

        BulletEmitterFactory.ScatteringToSemicircle(listUnit, tempquaternion);

        mTentacleTray.SetActive(false);

        EventInterface.BroadCastEvent(new Event_Game_GetSpecialScore() { mStampbase = mRewardSpecial });
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp, false);
    }
    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mShooterData = mSelfUnit.mShooterData;
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mTentacleTray = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "TentacleTray").gameObject;
        mFactory = mMap.SecrtionMgr.UnitFactory;
        // Turns on animation event listening, which the attack-end handler depends on.
        mSelfUnit.mAnimator.SetUpEventListen();

        mChallengePos = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "ChallengePos").gameObject;
    }
    public override void CreateEnd()
    {
        mRewardSpecial = mSelfUnit.mSpriteStamp as SStamp_RewardSpecial;
        GameObject[] tempobjs = mRewardSpecial.mLinkObjs;
        mUnitTriggerDeadCollect = new UnitDeadCollection();
        mUnitTriggerDeadCollect.Initialize(tempobjs, DeadTriggerObjEvent);

        mUnitTriggerDeadCollect.Create();

    }
    public void DeadTriggerObjEvent()
    {
        mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.attack);
        mSelfUnit.LifeInjured(eUnitDieType.Touch);
    }

    public override void Destory()
    {
        mSelfUnit = null;
        mRewardSpecial = null;
        // There is no null check here; CreateEnd must have built the collection before Destory
        // runs.
        mUnitTriggerDeadCollect.Destory();
        mUnitTriggerDeadCollect = null;
        mMap = null;
        mFactory = null;
        mShooterData = null;
        mRewardSpecial = null;
    }
    public override void Update()
    {
    }
    #endregion
}
