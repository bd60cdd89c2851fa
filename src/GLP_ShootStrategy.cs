/*
 * Drives the shooting sections of a level. LevelStartEvent reads the section type. A boss section
 * spawns the boss off screen, shows the boss UI and waits for the BOSSComeOut event before boss
 * fire starts. A special section starts side fire that spawns skull bullets at computed heights.
 * During these sections each Update advances the bullet devices and the shoot manager and drains
 * the boss energy; picked-up boss items fill that energy, and each full charge removes one boss
 * HP. LevelEndEvent resets all modes, and Start calls Init, which registers the listener and
 * builds the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GLP_ShootStrategy : GameLP
{
    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHCameraMove mCameraMove;
    public MHUIMgr mUIMgr;
    public MHGame mhGame;

    protected SpritePair mPairSpr;

    protected LevelLogicData mRunLevelData;
    protected ShootStrategyMgr mShootMgr;
    protected SectionTray mRunTray;     //侧击模式用
    protected eAttackModeStrategy mCurrentAttackMode;      //当前攻击模式
    protected eLevelSectionType mShootStrategyType;  //打击的关卡类型 

    protected eBOSSMode mBossMode;
    protected SpriteUnit mBossunit;              //boss单位
    protected UI_Game_Boss mBossUI;         //BossUI

    protected float mMaxAtkEnergy;     //释放大招的最大能量值
    protected float mTakeAtkEnergy;    //每次拿一个需要加多少能量
    protected float mDecrementEnergy;  //能量随着时间会衰减 这是每秒衰减掉的值
    /// <summary>
    /// Never left below 0 after decay, and reset to 0 once it reaches mMaxAtkEnergy.
    /// </summary>
    protected float mNowEnergy;

    /// <summary>
    /// Y positions for the current side attack, with one skull made per entry.
    /// </summary>
    protected List<float> mMoveYList;   //偏移数值表
    /// <summary>
    /// Active bullet devices. Finished ones are removed in UpdateDevice.
    /// </summary>
    protected List<BulletShootDevice> mDevicesList;
    protected List<SpriteUnit> mSkullList;              //侧击模式中存储骷髅头弹幕用

    public GLP_ShootStrategy()
        : base("GLP_ShootStrategy")
    {

    }

    /// <summary>
    /// Called from Start rather than Initialize. The boss UI is looked up once here and reused for
    /// every boss section.
    /// </summary>
    public void Init()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mhGame = ToolInterface.GetMoudleHandler<MHGame>();

        EventInterface.RegistEventListener(this);

        mShootStrategyType = eLevelSectionType.None;
        mShootMgr = new ShootStrategyMgr();
        mMoveYList = new List<float>();
        mDevicesList = new List<BulletShootDevice>();
        mSkullList = new List<SpriteUnit>();
        mCurrentAttackMode = eAttackModeStrategy.None;

        mBossMode = eBOSSMode.None;

        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mBossUI = mUIMgr.GetUI(eUIType.GameBoss) as UI_Game_Boss;
    }

    /// <summary>
    /// 主角死亡
    /// </summary>
    /// <param name="_dead"></param>
    [EventMethod(0)]
    protected void PlayerDeadEvent(Event_PairState_DeadFront _dead)
    {
        // Stops any active firing. The energy ball is hidden only if a section has already set
        // mPairSpr.
        mShootMgr.Stop();
        if (mPairSpr != null)
        {
            mPairSpr.mPairEffect.SetEnergyBallEnable(false);
        }
    }

    //关卡梯队进入事件
    [EventMethod(0)]
    protected void LevelStartEvent(Event_Game_LevelStart _levelStart)
    {
        //获取数据
        mRunLevelData = mMap.SecrtionMgr.mCurrectCreateData;
        mShootStrategyType = mRunLevelData.mLevelSectionType;
        mRunTray = null;

        mBossMode = eBOSSMode.None;
        // mPairSpr must be set before InitBossModeStart, which uses the pair's energy ball.
        mPairSpr = mUnit.mainPlayer;

        //获取资源
        if (mShootStrategyType == eLevelSectionType.BossMode)
        {
            //如果是BOSS模式 那么
            mBossMode = eBOSSMode.BOSS_Prepare;
            // mBossMode stays BOSS_Prepare until BossComeOutEvent switches it to BOSS_Attack.
            InitBossModeStart();
            mCameraMove.SetLimitLineMode(true);
            mBossunit.BossAtk();

            //强制刷新数据和显示UI
            mUIMgr.ShowUI(eUIType.GameBoss);
            mBossUI.StartToReset();
            mBossUI.StartToGoUpEntirety();

        }
        else if (mShootStrategyType == eLevelSectionType.SpecialMode)
        {
            // Side bullet data comes from the side attacker stamp of the current resource stamp.
            // StartToCreateSideSkull is the callback the manager runs with it.
            SectionResStamp mDataStamp = mMap.SecrtionMgr.mLevelDataMgr.GetCurrentResStamp();
            GameObject mSideStamp = mDataStamp.mSideAtker;
            Stamp_BulletDataAll mData = mSideStamp.GetComponent<Stamp_BulletDataAll>();
            mShootMgr.SetBulletData(mData);
            mShootMgr.Start(eShootStrategyType.Side, StartToCreateSideSkull);
            mCameraMove.SetLimitLineMode(false);
        }
        else
        {
            // Ordinary sections turn the limit line off; only boss sections turn it on.
            mCameraMove.SetLimitLineMode(false);
        }
    }

    //关卡梯队离开摄像机
    [EventMethod(0)]
    protected void LevelEndEvent(Event_Game_LevelEnd _sectionend)
    {
        // EndBossMode runs before the type is cleared, because this check needs the old type.
        if (mShootStrategyType == eLevelSectionType.BossMode)
        {
            EndBossMode();
        }

        //获取数据
        mShootMgr.Stop();
        mShootStrategyType = eLevelSectionType.None;
        mCurrentAttackMode = eAttackModeStrategy.None;
        mBossMode = eBOSSMode.None;
        mRunTray = null;
    }

    //进入新梯队和宠物时候发送该消息
    [EventMethod(0)]
    protected void EnterNewSectionEvent(Event_Game_EnterNewSection _enterNew)
    {
        if (mShootStrategyType == eLevelSectionType.SpecialMode)
        {
            // The new tray is stored only during special sections.
            mRunTray = _enterNew.mNewSection;
        }
    }

    //BOSS出场
    [EventMethod(0)]
    protected void BossComeOutEvent(Event_Game_BOSSComeOut _enterNew)
    {
        // Only the first come-out event in a prepared boss section starts boss fire, using the
        // boss's own bullet data.
        if (mBossMode == eBOSSMode.BOSS_Prepare && mShootStrategyType == eLevelSectionType.BossMode)
        {
            mBossMode = eBOSSMode.BOSS_Attack;

            mShootMgr.SetBulletData(mBossunit.mBossBulletData);
            mShootMgr.Start(eShootStrategyType.Boss, StartToBOSSAtk);
        }
    }

    //收集到Boss收集物——能量
    [EventMethod(0)]
    protected void AtkBossEvent(Event_Item_TakeItem _atkboss)
    {
        // Counts only BOSSAtk items picked up while the boss is attacking. At difficulty 2 each
        // pickup adds 1.5 and the cap is 3.5. So if little has decayed, the third pickup (4.5)
        // hits the boss and the charge resets to 0.
        if (_atkboss.mItemType == ItemSubType.BOSSAtk && mShootStrategyType == eLevelSectionType.BossMode && mBossMode == eBOSSMode.BOSS_Attack)
        {
            mNowEnergy += mTakeAtkEnergy;
            mPairSpr.mPairEffect.ShootEnergyBallGet();

            if (mNowEnergy >= mMaxAtkEnergy)
            {
                mPairSpr.mPairEffect.ShootEnergyBallBreak();
                //攻击BOSS
                SingleAtkShootBoss();

                //重置为0
                mNowEnergy = 0;
            }
        }
    }

    //侧边打击模式
    protected void StartToCreateSideSkull (SBS_BulletData _data)
    {
        mCurrentAttackMode = eAttackModeStrategy.Side;
        mSkullList.Clear();
        //计算骷髅头数量
        int maxamout = _data.mMaxAmout;
        int minamout = _data.mMinAmout;

        // Counts below 1 become 1. Random.Range with int bounds excludes the upper bound, so min 2
        // and max 5 give 2 to 4, and equal bounds give that value.
        if (maxamout <= 0)
        {
            maxamout = 1;
        }

        if (minamout <= 0)
        {
            minamout = 1;
        }

        int amout = UnityEngine.Random.Range(minamout, maxamout);

        //计算移动点
        bool Follow = false;
        // Random and Average fill mMoveYList with amout heights. PlayerPos uses a single entry of
        // 0, marks the skull to follow the player and ignores amout. Any other out type leaves
        // mMoveYList as it was.
        switch (_data.mBulletOutType)
        {
            case eBulletOutType.Random:
                CountRandomPos(amout);
                break;
            case eBulletOutType.Average:
                CountAveragePos(amout);
                break;
            case eBulletOutType.PlayerPos:
                Follow = true;
                mMoveYList.Clear();
                mMoveYList.Add(0);
                break;
        }

        //间隔出现时间
        float dlaytime = _data.mShootDelayTime;

        // Delays at or below 0.01 become 0, so all skulls appear together. Otherwise skull i waits
        // i times the delay: a 0.3 delay gives 0, 0.3 and 0.6.
        if (dlaytime <= 0.01f)
        {
            dlaytime = 0;
        }

        float timenode = GetWaitTime();

        //开始等间隔生成和打击骷髅头
        for (int i = 0; i < mMoveYList.Count; i++)
        {
            // When the factory returns null, that height is skipped, so fewer skulls than entries
            // can be created.
            SpriteUnit mNewSkull = GetShootSkullUnit();
            if (mNewSkull != null)
            {
                SpriteShootData mData = new SpriteShootData();
                mData.mBulletData = _data;
                mData.mDlayShowTime = i * dlaytime;
                mData.mIsFollowPlayer = Follow;
                mData.mPosY = mMoveYList[i];
                mData.mWaitTime = timenode;

                mNewSkull.mSpriteShootData = mData;

                //先放到屏幕外
                GraphTools.Set2DPosLocal(mNewSkull.mRoot, 2000, 2000);

                //直接飞
                mNewSkull.mStateMachine.ChangeState(eCommonState.Atk);
                mSkullList.Add(mNewSkull);
            }
        }
    }

    //获取等待移动到出射点到时间
    protected float GetWaitTime()
    {
        // Returns 1.5 seconds minus 0.5 per difficulty level: difficulty 0 gives 1.5, 1 gives 1.0
        // and 2 gives 0.5.
        int difficut = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        float time = 1.5f;
        float getTime = time - 0.5f * difficut;
        return getTime;
    }

    //获取骷髅头技能
    protected SpriteUnit GetShootSkullUnit()
    {
        return mMap.SecrtionMgr.UnitFactory.CreateShootSkull();
    }

    //生成弹幕执行器
    public void StartToBossBulletShoot (SpriteUnit _shooter, Vector3 _pos, SBS_BulletData _data, bool _isOverride, Vector3 _Direct)
    {
        // Each call adds a new device that UpdateDevice advances every frame until it reports
        // mIsOver. This variant takes its bullet data from the caller.
        BulletShootDevice mShootDevice = new BulletShootDevice();

        mShootDevice.mIsOverride = _isOverride;
        mShootDevice.mDirect = _Direct;

        mShootDevice.Start(_shooter, _data, _pos, mMap.SecrtionMgr.UnitFactory, mMap.SecrtionMgr.mLevelDataMgr.runDifficult);
        mDevicesList.Add(mShootDevice);
    }

    //生成弹幕执行器
    public void StartToCreateBulletShoot(SpriteUnit _shooter, Vector3 _pos,bool _isOverride, Vector3 _Direct)
    {
        BulletShootDevice mShootDevice = new BulletShootDevice();

        mShootDevice.mIsOverride = _isOverride;
        mShootDevice.mDirect = _Direct;

        // Uses the bullet data stored on the shooter's mSpriteShootData, which
        // StartToCreateSideSkull fills in for skulls.
        mShootDevice.Start(_shooter, _shooter.mSpriteShootData.mBulletData, _pos, mMap.SecrtionMgr.UnitFactory, mMap.SecrtionMgr.mLevelDataMgr.runDifficult);

        mDevicesList.Add(mShootDevice);
    }

    protected void UpdateDevice()
    {
        // Stepping i back after RemoveAt keeps the next device from being skipped.
        for (int i = 0; i < mDevicesList.Count; i++)
        {
            mDevicesList[i].Update();

            if (mDevicesList[i].mIsOver)
            {
                mDevicesList.RemoveAt(i);
                i--;
            }
        }

        // In side mode the attack ends once no live skulls remain. This also happens on the first
        // update if no skull was created.
        if (mCurrentAttackMode == eAttackModeStrategy.Side)
        {
            for (int i = 0; i < mSkullList.Count; i++)
            {
                if (mSkullList[i].mIsDead)
                {
                    mSkullList.RemoveAt(i);
                    i--;
                }
            }

            if (mSkullList.Count <= 0)
            {
                ShootEndEvent();
            }
        }
    }

    // 生成Boss
    protected void InitBossModeStart()
    {
        mBossunit = mMap.SecrtionMgr.UnitFactory.CreateBoss();
        mBossunit.SetBossData();

        SetBossValue();

        Vector3 mPos = mBossunit.mRoot.transform.position;
        // The boss starts 200 units past the right screen edge at z 300; camera x 1000 and a width
        // of 1920 put it at x 3120. The energy ball is shown and emptied for the new fight.
        mPos.x = mCameraMove.CameraPos.x + DisplayTool.mScreenWidth + 200;
        mPos.z = 300;
        mBossunit.mRoot.transform.position = mPos;
        mPairSpr.mPairEffect.SetEnergyBallEnable(true);
        mPairSpr.mPairEffect.SetEnergyBallValue(0);
    }

    //BOSS关卡结束
    protected void EndBossMode()
    {
        // Hides the energy ball and sends the boss UI off.
        mPairSpr.mPairEffect.SetEnergyBallEnable(false);
        mBossUI.StartToGoUpEntirety();
    }

    //BOSS出现
    protected void StartToBOSSAtk (SBS_BulletData _data)
    {
        //先执行出生类攻击
        if (_data.mAppearType == eBulletAppearPosType.Side || _data.mAppearType == eBulletAppearPosType.SideOut)
        {
            StartToCreateSideSkull(_data);
        }
        else
        {
            if (mBossunit != null)
            {
                mCurrentAttackMode = eAttackModeStrategy.Boss;
                EState_Elite_Base mState = mBossunit.mStateMachine.currentState as EState_Elite_Base;
                if (mState == null)
                {
                    Debug.LogError("BOSS 攻击状态出现错误!");
                    return;
                }

                mState.StartToExecuteBullet(_data);
            }
        }
    }

    public void BossShootEnd()
    {
        // Ends the shot only while a boss section is running.
        if (mShootStrategyType == eLevelSectionType.BossMode)
        {
            ShootEndEvent();
        }
    }

    //收集物减少能量
    protected void UpdateAtkBossEnergy()
    {
        // Decay is per second, scaled by frame time, and clamps at 0. The ball shows the charge as
        // a fraction of mMaxAtkEnergy, so 1.75 of 3.5 shows 0.5.
        mNowEnergy -= TimeMgr.deltaTime * mDecrementEnergy;

        if (mNowEnergy <= 0)
        {
            mNowEnergy = 0;
        }

        float value = mNowEnergy / mMaxAtkEnergy;
        mPairSpr.mPairEffect.SetEnergyBallValue(value);
    }

    //减少血量
    protected void SingleAtkShootBoss()
    {
        // One full charge removes exactly 1 HP, and the UI gets the remaining fraction: 5 of 8
        // gives 0.625.
        mBossunit.mHP -= 1;
        CreateBossBeHitEffect();

        float ftloatvalue = (float)mBossunit.mHP / (float)mBossunit.mMaxHp;
        mBossUI.SetHp(ftloatvalue);

        if (mBossunit.mHP > 0)
        {

        }
        else
        {
            // Boss_Dead blocks further energy pickups. Firing stops, the boss UI leaves and the
            // pair's collider is disabled.
            mBossMode = eBOSSMode.Boss_Dead;
            mBossunit.LifeEnd(eUnitDieType.None);
            mShootMgr.Stop();
            mBossUI.StartToGoDownEntirety();
            mPairSpr.SetColliderEnable(false);
        }
    }

    protected void CreateBossBeHitEffect()
    {
        // Attaches a hit light to the boss, plays its configured hit effect, flashes it red and
        // plays a thunder sound. Nothing happens when there is no boss.
        if (mBossunit != null)
        {
            GameObject mEft = mGlobalData.mEftFactory.GetEffect(eEffectType.BOSSBeHitlight, Vector3.zero);
            ToolsEx.SetGameObjectParent(mEft, mBossunit.mRoot.transform);

            mGlobalData.mEftFactory.PlayEffectByConfig(mBossunit.mSpriteStamp, mBossunit.mRoot.transform.position, eEffectType.Unit_Hit ,false);
            mBossunit.StartRedFlash();
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_thunderstrike, false);
        }
    }

    //归一化计算攻击位置 -- 从上往下
    protected void CountAveragePos (int _amout)
    {
        // Splits the screen height into amount + 2 rows and uses amount of them from the top down,
        // skipping the top row. Height 1080 and 3 skulls give rows of 216 and Y values 324, 108
        // and -108.
        mMoveYList.Clear();

        int amout = _amout + 2;
        float lineheight = (DisplayTool.mScreenHeight / amout);
        float highest = DisplayTool.mScreenHeight * 0.5f - lineheight;

        float allheight = lineheight * _amout;

        for (int i = 0; i < _amout; i++)
        {
            float posY = highest - i * lineheight;
            mMoveYList.Add(posY);
        }
    }

    //随机计算攻击位置
    protected void CountRandomPos(int _amout)
    {
        mMoveYList.Clear();

        // Picks among 10 fixed rows. Index 0 sits one row below the top half-height and index 9 is
        // the lowest, so height 1080 gives values from 432 down to -540. Picked indexes stay in
        // ints, so two skulls can share a row.
        int amoutall = 10;
        float lineheight = (DisplayTool.mScreenHeight / amoutall);
        List<int> ints = new List<int>();
        for (int i = 0; i < amoutall; i++)
        {
            ints.Add(i);
        }

        float highest = DisplayTool.mScreenHeight * 0.5f - lineheight;

        float allheight = lineheight * _amout;

        //随机数
        for(int i = 0; i < _amout;i ++)
        {
            int index = ints[UnityEngine.Random.Range(0, ints.Count)];
            float posY = highest - index * lineheight;
            mMoveYList.Add(posY);
        }
    }

    protected void SetBossValue()
    {
        // Difficulty scales the fight. At difficulty 2 the boss has 8 HP, a hit needs 3.5 energy,
        // each pickup gives 1.5 and the charge decays by 0.06 per second.
        int mDifficult = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;

        int mHp = 6 + mDifficult;
        mBossunit.SetHp(mHp);

        float mAtkEnergy = 2.5f + mDifficult * 0.5f;
        mMaxAtkEnergy = mAtkEnergy;

        mTakeAtkEnergy = 1 + mDifficult * 0.25f;
        mDecrementEnergy = 0.05f + mDifficult * 0.005f;
        mNowEnergy = 0;
    }

    //停止发射
    protected void ShootEndEvent()
    {
        mShootMgr.ShootEnd();
        // Setting the mode back to None makes UpdateDevice stop checking skulls.
        mCurrentAttackMode = eAttackModeStrategy.None;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
        Init();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        base.Destory();
        // Removes the listener registered in Init. The shoot manager is destroyed before its
        // reference is dropped.
        EventInterface.UnRegistEventListener(this);
        mGlobalData = null;
        mUnit = null;
        mMap = null;
        mhGame = null;
        mRunLevelData = null;
        mShootMgr.Destory();
        mShootMgr = null;
        mRunTray = null;
    }

    public override void Update()
    {
        base.Update();


        // Devices and the shoot manager advance only during special or boss sections, with devices
        // first.
        if (mShootStrategyType == eLevelSectionType.SpecialMode
            || mShootStrategyType == eLevelSectionType.BossMode)
        {
            //更新逻辑
            UpdateDevice();
            mShootMgr.Update();
        }

        if (mShootStrategyType == eLevelSectionType.BossMode)//Boss能量随时间衰减
        {
            UpdateAtkBossEnergy();
        }
    }
}
