/*
 * Schedules enemy bullet groups with two TimeTicks. SetBulletData picks a group set by difficulty,
 * or by the editor override, and gives each group a random starting score. Start chooses the first
 * wait by shoot type and activates the ticks, which only Update advances. When the wait tick
 * fires, the highest-scoring group is chosen; each of its entries waits out a pre-attack delay and
 * is then handed to the delegate. The caller must then call ShootEnd to schedule the next entry.
 * After the last entry, a new hold wait starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runtime state for one configured group: mCountWeigth is its current selection score, and
/// mShootIndex is its position in mConfig.mDatas, with -1 meaning before the first entry.
/// </summary>
public class ShootBulletGroupTray
{
    public int mID;
    public SBS_BulletGroup mConfig;
    public float mCountWeigth;
    public int mShootIndex;
}


public class ShootStrategyMgr
{
    public eShootStrategyType mShootType;
    protected Stamp_BulletDataAll mBulletData;
    protected MHGlobalData mGobalData;
    protected MHMap mMap;
    protected int mDiffect;
    public int mStateMode;
    protected TimeTick mWaitTimeTick;
    protected TimeTick mAtkWaitTick;
    protected float mWaitTime = 5;
    protected bool mIsActive;
    protected List<ShootBulletGroupTray> mGroupList;
    protected ShootBulletGroupTray mRunGroup;
    protected StartToShootDelegate mShootDelegate;
    protected SBS_BulletData mLastShootData;

    public ShootStrategyMgr()
    {
        mWaitTimeTick = new TimeTick();
        mAtkWaitTick = new TimeTick();
        mGroupList = new List<ShootBulletGroupTray>();
        mIsActive = false;
    }

    /// <summary>
    /// 设置子弹数据，根据数据初始化子弹组
    /// </summary>
    /// <param name="_data"></param>
    public void SetBulletData(Stamp_BulletDataAll _data)
    {
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mGobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mDiffect = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        mBulletData = _data;

        mGroupList.Clear();
        // Difficulty up to 3 selects low groups, 4 to 6 mid and 7 to 10 high. Above 10, nothing is
        // chosen and lowgroups stays null, so the loop below throws unless the editor override
        // applies.
        SBS_BulletGroup[] lowgroups = null;

        //根据难度设定
        if (mDiffect <= 3)
        {
            lowgroups = mBulletData.mLowGroups;
        }
        else if (mDiffect <= 6)
        {
            lowgroups = mBulletData.mMidGroups;
        }
        else if (mDiffect <= 10)
        {
            lowgroups = mBulletData.mHeightGroups;
        }


        // With the level editor open, a manual difficulty of 1 to 3 replaces the choice made
        // above.
        if(mGobalData.mManualData.mOpenLevelEditor&&mGobalData.mManualData.mDifficult>0&&mGobalData.mManualData.mDifficult<4)
        {
            switch(mGobalData.mManualData.mDifficult)
            {
                case 1:
                    lowgroups = mBulletData.mLowGroups;
                    break;
                case 2:
                    lowgroups = mBulletData.mMidGroups;
                    break;
                case 3:
                    lowgroups = mBulletData.mHeightGroups;
                    break;
            }
        }

        for (int i = 0; i < lowgroups.Length; i++)
        {
            ShootBulletGroupTray group = new ShootBulletGroupTray();
            group.mID = i;
            group.mConfig = lowgroups[i];
            // Starting score is uniform in [0, 0.8 × mWeight], which varies which group fires
            // first.
            group.mCountWeigth = lowgroups[i].mWeight * UnityEngine.Random.Range(0.0f, 0.8f);
            mGroupList.Add(group);
        }
    }
    /// <summary>
    /// 开始发射判定
    /// </summary>
    /// <param name="_type"></param>
    public void Start(eShootStrategyType _type, StartToShootDelegate _delegate)
    {
        // Re-reads difficulty. Shooting needs SetBulletData to have run, because WaitTimeTickEvent
        // returns early while mBulletData is null.
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mDiffect = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        mShootDelegate = _delegate;
        mShootType = _type;
        mStateMode = 0;
        // mShootType is set first because GetWaitTime depends on it.
        mWaitTime = GetWaitTime();
        // Side gets the shortened 0.8× first wait; Elite and Boss use the full wait.
        switch (mShootType)
        {
            case eShootStrategyType.Elite:

                StartEliteMode();
                break;
            case eShootStrategyType.Side:
                StartBossMode();
                break;
            case eShootStrategyType.Boss:
                StartSideMove();
                break;
        }
        mIsActive = true;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        // Only the wait tick is stopped, but since Update advances ticks only while mIsActive is
        // set, both freeze.
        mWaitTimeTick.Stop();
        mIsActive = false;
    }

    //静态普通姿态发射子弹组
    protected void WaitTimeTickEvent(TimeTick _tt)
    {
        if (mBulletData == null)
        {
            return;
        }
        if (mGroupList.Count <= 0)
        {
            return;
        }
        ShootBulletGroupTray run = null;
        // Picks the highest score; ties go to the earliest group.
        for (int i = 0; i < mGroupList.Count; i++)
        {
            ShootBulletGroupTray temp = mGroupList[i];
            if (run == null)
            {
                run = temp;
            }
            else
            {
                if (temp.mCountWeigth > run.mCountWeigth)
                {
                    run = temp;
                }
            }
        }
        if (run != null)
        {
            // Each pick lowers a group's score by its mWeight, so a larger mWeight lowers it more
            // per pick. Example: starts A 4 (weight 10) and B 3 (weight 5) pick A (−6), then B
            // (−2), B (−7), A (−16), B (−12), B (−17), and so on.
            run.mCountWeigth -= run.mConfig.mWeight;
            mRunGroup = run;
            // Set to -1 so the increment in ShootFromGroup lands on entry 0.
            mRunGroup.mShootIndex = -1;
            //发射组被激活
            ShootFromGroup(mRunGroup);
        }
    }
    /// <summary>
    /// 根据组数据开始发射输出
    /// </summary>
    /// <param name="_group"></param>
    protected void ShootFromGroup(ShootBulletGroupTray _group)
    {
        _group.mShootIndex++;
        // Past the last entry, the index resets and a fresh hold wait starts; a group with an
        // empty mDatas goes straight to holding.
        if (_group.mShootIndex >= _group.mConfig.mDatas.Length)
        {
            _group.mShootIndex = -1;
            StartToHoldAttack();
            return;
        }
        // A one-shot pre-attack delay, then PreAttackWaitEvent fires the entry at mShootIndex.
        mAtkWaitTick.Init(GetPreAtkTime(), PreAttackWaitEvent, 1, false);
        mAtkWaitTick.Start();
    }

    /// <summary>
    /// Must be called by the shooter after each shot to continue the group. It does nothing before
    /// the first shot, and it floors the delay at 0.1 s.
    /// </summary>
    public void ShootEnd()
    {

        if (mLastShootData != null)
        {
            float waittime = mLastShootData.mShootDelayTime;
            if (waittime < 0.1f)
            {
                waittime = 0.1f;
            }
            mWaitTimeTick.Init(waittime, AttackWaitEvent, 1, false);
            mWaitTimeTick.Start();
        }
    }

    protected void PreAttackWaitEvent(TimeTick _tt)
    {
        if (mRunGroup == null)
        {
            StartToHoldAttack();
        }
        else
        {
            
            // Remembered so ShootEnd can read this entry's mShootDelayTime.
            mLastShootData = mRunGroup.mConfig.mDatas[mRunGroup.mShootIndex];
            if (mShootDelegate != null)
            {
                mShootDelegate(mLastShootData);
            }
        }
    }

    protected void AttackWaitEvent(TimeTick _tt)
    {
        if (mRunGroup != null)
        {
            //发射组被激活
            ShootFromGroup(mRunGroup);
        }
    }

    /// <summary>
    /// The hold time is re-randomized on every cycle.
    /// </summary>
    protected void StartToHoldAttack()
    {
        mWaitTime = GetWaitTime();
        mWaitTimeTick.Init(mWaitTime, WaitTimeTickEvent, 1, false);
        mWaitTimeTick.Start();
    }

    /// <summary>
    /// 开始精英发射模式
    /// </summary>
    protected void StartEliteMode()
    {
        mWaitTimeTick.Init(mWaitTime, WaitTimeTickEvent, 1, false);
        mWaitTimeTick.Start();
    }

    //开始Boss姿态射击
    protected void StartBossMode()
    {
        mWaitTimeTick.Init(mWaitTime * 0.8f, WaitTimeTickEvent, 1, false);
        mWaitTimeTick.Start();
    }

    //开始侧面移动状态计时
    protected void StartSideMove()
    {
        mWaitTimeTick.Init(mWaitTime, WaitTimeTickEvent, 1, false);
        mWaitTimeTick.Start();
    }

    protected int GetLeftAmout()
    {
        float amount = CountDatabase.GetDiffectInteger(new List<int>() { 3, 6, 10 }, new List<float>() { 2, 3, 4}, mDiffect);
        return (int)amount;
    }
    protected float GetWaitTime()
    {
        float amount = 5;
        if(mShootType==eShootStrategyType.Boss)
        {
            // Boss wait: 5 − 0.2 × dif, then ±15%, floored at 3. At dif 5 the base is 4, giving
            // 3.4 to 4.6 s. At dif 10 the base is 3, giving 3 to 3.45 s after the floor.
            amount = 5 - (mDiffect / 10f) * 2;
            amount += (UnityEngine.Random.Range(-0.15f,0.15f))*amount;
            if (amount <= 3)
            {
                amount = 3;
            }
        }
        else
        {
            // Other types: 9 − 0.3 × dif, then ±15%, floored at 4. At dif 10 the base is 6, giving
            // 5.1 to 6.9 s.
            amount = 9 - (mDiffect / 10f) * 3;
            amount += (UnityEngine.Random.Range(-0.15f, 0.15f)) * amount;
            if (amount <= 4)
            {
                amount = 4;
            }           
        }


        return amount;
    }

    protected float GetPreAtkTime()
    {
        // Pre-attack delay falls linearly from 1.75 s at dif 0 to 1 s at dif 10, and is clamped to
        // 1 s above that.
        float amount = 1.75f - (mDiffect/ 10f) * 0.75f;
        if (amount <=1)
        {
            amount = 1;
        }
        return amount;
    }

    public void Update()
    {

        if (mIsActive == true)
        {
            // Ticks advance only here, so timers do not run unless Update is called while active.
            mAtkWaitTick.Update();
            mWaitTimeTick.Update();         
        }
    }

    public void Destory()
    {
        // After this the ticks are null, so a later Update while active, Start or Stop would
        // throw.
        mAtkWaitTick.Destory();
        mAtkWaitTick = null;
        mWaitTimeTick.Destory();
        mWaitTimeTick = null;
    }
}
