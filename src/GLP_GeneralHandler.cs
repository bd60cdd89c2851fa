/*
 * Keeps score and statistics for a run. Start calls Init, which fetches modules, builds the run,
 * addition and change data, raises crystal values by the MoreCrystal skill and sets bonus
 * parameters from the difficulty config. Event handlers for pickups, kills, obstacles, challenges,
 * sections and levels update two records. mGameRunData covers the whole run. mLevelStatistic is
 * replaced at each Event_Game_LevelStart and attached to the ending level's data at
 * Event_Game_LevelEnd. Changes to crystals, bonuses, sun badges and antiques are announced through
 * Event_Game_ValueChange, and Destory hands the run data to mGlobalData.mGameReturnData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GLP_GeneralHandler : GameLP
{
    #region 引用

    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHCameraMove mCameraMove;
    public MHUIMgr mUIMgr;
    public MHGame mhGame;

    #endregion 引用

    /// <summary>
    /// Whole-run totals. Reset clears them on a score-clearing restart, and Destory hands them to
    /// global data.
    /// </summary>
    public GameRunData mGameRunData;
    /// <summary>
    /// Crystal value per pickup; Init adds the MoreCrystal skill value once to normal and twice to
    /// advanced crystals.
    /// </summary>
    public GameAdditionData mGameAddData;
    public GameChangeData mGameChangeData;

    /// <summary>
    /// Spendable crystal balance. AddRunCrystalScore raises it, CostRunCrystalScore lowers it and
    /// Reset sets it to zero.
    /// </summary>
    public int mRunCrystalScore;
    protected int mAddBox;

    /// <summary>
    /// Antiques gained this run; ClearAllAntique is the only method here that empties it, and Reset
    /// leaves it.
    /// </summary>
    public List<AntiqueData> mAntiqueList;

    /// <summary>
    /// Statistics for the current level; a new object is made at every level start.
    /// </summary>
    protected LevelStatisticsDatas mLevelStatistic;
    /// <summary>
    /// Helper initialised with this handler; GetSpecialScore uses it to build the frozen crystal
    /// flower reward.
    /// </summary>
    public GLP_ValuelAssist mValueAssist;

    public GLP_GeneralHandler()
        : base("GLP_GeneralHandler")
    {
    }

    #region Logic

    /// <summary>
    /// Called from Start, so every field below is null before the stage starts.
    /// </summary>
    public void Init()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mhGame = ToolInterface.GetMoudleHandler<MHGame>();

        mGameRunData = new GameRunData();
        mGameAddData = new GameAdditionData();
        mGameAddData.Reset();

        // The cast truncates, so a skill value of 2.7 adds 2. Example: a value of 3 raises normal
        // crystals by 3 and advanced crystals by 6.
        int Atk = (int)mGlobalData.GetSkillValue1(eSkillConfig.MoreCrystal);
        mGameAddData.mCrystalScore += Atk;
        mGameAddData.mAdvancedCrystalScore += Atk * 2;

        mGameChangeData = new GameChangeData();
        mGameChangeData.Reset();
        mGameChangeData.InitValue();

        mLevelStatistic = new LevelStatisticsDatas();
        mAntiqueList = new List<AntiqueData>();

        mValueAssist = new GLP_ValuelAssist();
        mValueAssist.Init(this);

        EventInterface.RegistEventListener(this);

        int currectLevel = mGlobalData.mLevelPreData.mSeletDifficult;

        // Config is looked up by the selected difficulty. The base bonus is the config's start
        // value plus the pre-data base bonus, while growth and cap come from the config.
        // mGameRunData.Reset runs after these are set.
        Config_Difficulty difConfig = ConfigMgr.instance.GetConfig<Config_Difficulty>(eConfigType.Difficulty, currectLevel);
        mGameRunData.mBaseBounes = difConfig.start_bounes;
        mGameRunData.mBaseBounes += mGlobalData.mLevelPreData.mBaseBonuses;

        mGameRunData.mAddBounes = difConfig.grow_bounes;
        mGameRunData.mMaxBounes = difConfig.limit_bounes;
        mGameRunData.Reset();
    }

    /// <summary>
    /// Clears run data, change data and the crystal balance; the antiques, level statistics and
    /// addition data are kept.
    /// </summary>
    public void Reset()
    {
        mGameRunData.Reset();
        mGameChangeData.Reset();
        mRunCrystalScore = 0;
    }

    #region 数值变化计算

    public void CountGameChangeDataByDiffiect()
    {
        // Pushes the current run difficulty into the change data.
        mGameChangeData.SetDifficultyValue(mMap.SecrtionMgr.mLevelDataMgr.runDifficult);
    }

    public void CostRunCrystalScore(int _score)
    {
        mRunCrystalScore -= _score;
        // The event reports _score unchanged as the add value, with the new balance as the value.
        SendValueChangeEvent(eChangeValueType.RunCrystal, _score, mRunCrystalScore);
    }

    public void ClearAllAntique()
    {
        // Example: clearing 3 antiques sends an add value of -3 and a value of 0.
        int origNum = mAntiqueList.Count;
        mAntiqueList.Clear();
        SendValueChangeEvent(eChangeValueType.Antique, -origNum, mAntiqueList.Count);
    }

    public void GainBonuses(float _addValue)
    {
        mGameRunData.AddBonuses(_addValue);
        SendValueChangeEvent(eChangeValueType.Bonuses, _addValue, mGameRunData.mBonuses);
    }

    public void RollBonuses()
    {
        // The amount returned by RollBonuses is the add value announced with the new bonus total.
        float rollValue = mGameRunData.RollBonuses();
        SendValueChangeEvent(eChangeValueType.Bonuses, rollValue, mGameRunData.mBonuses);
    }

    public void GainSunBadge(int _addValue)
    {
        mGameRunData.AddmSunBadge(_addValue);
        SendValueChangeEvent(eChangeValueType.SunBadge, _addValue, mGameRunData.mSunBadge);
    }

    public void GainCrystal(int _cry)
    {
        // Goes through AddRunCrystalScore, so statistics and the value event are updated as for
        // any other crystal.
        AddRunCrystalScore(_cry);
    }

    public AntiqueData GainOneAntiqueRunTime(int _level, int _scene)
    {
        AntiqueData data = new AntiqueData();
        data.mLevel = _level;
        data.mScene = _scene;

        mAntiqueList.Add(data);

        SendValueChangeEvent(eChangeValueType.Antique, 1f, mAntiqueList.Count);
        return data;
    }

    public int GetCurrectSceneIndex()
    {
        // Uses the scene index of the run-time level data, falling back to the newest mission
        // level when that index is 0 or below.
        int currectlevelIndex = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData.mSceneIndex;
        if (currectlevelIndex <= 0)
        {
            currectlevelIndex = mGlobalData.mMissionSystemMgr.GetTheNewestLevel();
        }

        return currectlevelIndex;
    }

    public AntiqueData GainOneAntiqueCurrectScene(eRewardGetWay _way, int _level)
    {
        AntiqueData data = new AntiqueData();
        data.mLevel = _level;
        // Same fallback as GetCurrectSceneIndex, written inline.
        int currectlevelIndex = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData.mSceneIndex;
        if (currectlevelIndex <= 0)
        {
            currectlevelIndex = mGlobalData.mMissionSystemMgr.GetTheNewestLevel();
        }
        data.mScene = currectlevelIndex;
        mAntiqueList.Add(data);

        SendValueChangeEvent(eChangeValueType.Antique, 1f, mAntiqueList.Count);
        return data;
    }

    #endregion 数值变化计算

    /// <summary>
    /// Every crystal gain in this class passes through here. It updates the run data, the spendable
    /// balance and the level statistic, counts gold coins in special mode and announces the new
    /// balance.
    /// </summary>
    protected void AddRunCrystalScore(int _score)
    {
        mGameRunData.AddCrystalScore(_score);
        mRunCrystalScore += _score;
        mLevelStatistic.mCrystalScore += _score;

        if (mMap.SecrtionMgr.mRunSectionType == eLevelSectionType.SpecialMode)
        {
            mGameRunData.mFlyGlodCoin += _score;
        }

        SendValueChangeEvent(eChangeValueType.RunCrystal, _score, mRunCrystalScore);
    }

    /// <summary>
    /// Builds and broadcasts one Event_Game_ValueChange carrying the change and the resulting
    /// value.
    /// </summary>
    protected void SendValueChangeEvent(eChangeValueType _type, float _addValue, float _targetValue)
    {
        EventInterface.BroadCastEvent(new Event_Game_ValueChange()
        {
            mChangeType = _type,
            mAddValue = _addValue,
            mValue = _targetValue,
        });
    }

    #endregion Logic

    #region 事件

    [EventMethod(EventDispatchType.Normal)]
    protected void GetCrystalScore(Event_Game_GetNormalScore _Getscore)
    {
        // Only Reward_Crystal stamps count. Any other crystal subtype leaves value at 0 but is
        // still counted in mTakeCrystal, and AddRunCrystalScore still runs with 0.
        int value = 0;

        SpriteStampBase _base = _Getscore.mStampbase;
        if (_base.mBaseType == eEditorSpriteType.Reward_Crystal)
        {
            SStamp_Reward mstamp = _base as SStamp_Reward;
            switch (mstamp.mSubType)
            {
                //普通水晶
                case RewardCrystalSubType.Normal:
                    {
                        value = mGameAddData.mCrystalScore;
                        mGameRunData.mCrystal++;
                        break;
                    }
                //高级水晶
                case RewardCrystalSubType.Advanced:
                    {
                        value = mGameAddData.mAdvancedCrystalScore;
                        mGameRunData.mAdvancedCrystal++;
                        break;
                    }
            }
            mLevelStatistic.mTakeCrystal++;
            // Pickups made while the pair is speeding up are counted separately.
            if (mUnit.mainPlayer.mIsSpeedUp)
            {
                mGameRunData.mItemSpeedCrystal++;
            }
            AddRunCrystalScore(value);
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void GetSpecialScore(Event_Game_GetSpecialScore _Getscore)
    {
        // A special reward gives the SpecialReward base crystals times a per-subtype factor,
        // truncated. It may also drop an antique with a chance of 0.2 times a per-subtype factor.
        // Example: at run difficulty 3 a CactusFlower with a base of 10 gives 30 crystals and a
        // 0.7 antique chance.
        SpriteStampBase _base = _Getscore.mStampbase;

        if (_base.mBaseType == eEditorSpriteType.Reward_Special)
        {
            SStamp_RewardSpecial mstamp = _base as SStamp_RewardSpecial;
            mGameRunData.mSpcialReward++;
            mLevelStatistic.mTakeSpecialReward++;

            float countValue = 1f;
            float dropAnti = 0f;

            //基础掉落机率
            int runDiff = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
            // Below run difficulty 2 dropAnti stays 0, so no antique can drop; an unlisted subtype
            // keeps factor 1 and chance 0.2.
            if (runDiff >= 2)
            {
                dropAnti = 0.2f;
            }

            switch (mstamp.mSubType)
            {
                case RewardSpecialSubType.SoreheadFlower:
                    {
                        mGameRunData.mL1SoreheadFlower++;

                        countValue = 2f;
                        dropAnti *= 2f;
                        break;
                    }
                case RewardSpecialSubType.CrystalFlower:
                    {
                        mGameRunData.mL1CrystalFlower++;

                        countValue = 0.2f;
                        dropAnti *= 0.4f;
                        break;
                    }
                case RewardSpecialSubType.SmashFlower:
                    {
                        mGameRunData.mL2SmashFlower++;

                        countValue = 0.6f;
                        dropAnti *= 0.9f;
                        break;
                    }
                case RewardSpecialSubType.CactusFlower:
                    {
                        mGameRunData.mL2CactusFlower++;

                        countValue = 3f;
                        dropAnti *= 3.5f;
                        break;
                    }
                case RewardSpecialSubType.GrowTreeFlower:
                    {
                        mGameRunData.mL2GrowTree++;

                        countValue = 2f;
                        dropAnti *= 2.5f;
                        break;
                    }
                case RewardSpecialSubType.BoomFlower:
                    {
                        mGameRunData.mL3BoomFlower++;

                        countValue = 3.5f;
                        dropAnti *= 3.5f;
                        break;
                    }
                case RewardSpecialSubType.EatLightFlower:
                    {
                        mGameRunData.mL3EatLightFlower++;

                        countValue = 0.4f;
                        dropAnti *= 0.85f;
                        break;
                    }
                case RewardSpecialSubType.FrezeCrystalFlower:
                    {
                        mGameRunData.mL3FrezeCrystalFlower++;

                        countValue = 5f;
                        dropAnti *= 5f;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            int crytscore = CountDatabase.GetCrystalByClassify(eRewardGetWay.SpecialReward);
            crytscore = (int)(crytscore * countValue);
            AddRunCrystalScore(crytscore);

            #region 副产物

            // The antique level is random from 1 to 2, or from 1 to 3 when run difficulty exceeds
            // 7; the integer Random.Range excludes its upper bound, hence the +1.
            int maxlevel = 2;
            int currectlevelIndex = GetCurrectSceneIndex();

            if (runDiff > 7)
            {
                maxlevel = 3;
            }

            // Items spawn at the owner's root, or at its child TriggerColliderStamp when one
            // exists.
            Vector3 pos = _Getscore.mStampbase.mOwner.mRoot.transform.position;
            TriggerColliderStamp stamp = _Getscore.mStampbase.mOwner.mRoot.FindScriptInChild<TriggerColliderStamp>();
            if (stamp != null)
            {
                pos = stamp.gameObject.transform.position;
            }

            // The frozen crystal flower drops the helper's reward instead of rolling for an
            // antique.
            if (mstamp.mSubType == RewardSpecialSubType.FrezeCrystalFlower)
            {
                RewardReturn rtn = mValueAssist.GetRewardFromFrezeCrystal();
                mGlobalData.mFlyItemSystem.CreateByRewardReturn(rtn, pos, true, true, true, true);
            }
            else
            {
                float countRange = UnityEngine.Random.Range(0f, 1f);
                int level = UnityEngine.Random.Range(1, maxlevel + 1);

                // The roll is a uniform value in [0, 1], so a dropAnti of 0.7 drops an antique
                // about 70% of the time.
                if (countRange < dropAnti)
                {
                    mGlobalData.mFlyItemSystem.CreateSingleAntique(level, currectlevelIndex, pos);
                }
            }

            #endregion 副产物
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void GetRewardObstacle(Event_Game_GetRewardObstacle _GetObstacle)
    {
        // Events whose stamp is not an SStamp_RewardObstacle are ignored.
        SStamp_RewardObstacle fix = _GetObstacle.mGetType as SStamp_RewardObstacle;
        if (fix == null)
        {
            return;
        }
        switch (fix.mSubType)
        {
            case RewardObstacleSubType.RuneBox_IceItem:
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break1);
                break;

            case RewardObstacleSubType.CrystalBox:
                mGameRunData.mCrystalBox++;
                mLevelStatistic.mTakeCrystalBox++;
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break2);
                break;

            case RewardObstacleSubType.RuneBox_Mushroom:
                break;

            // Only normal rune boxes give crystals. The addition applies only above 1, so a base
            // of 20 with an addition of 1.5 gives 30, while an addition of 0.8 leaves 20.
            case RewardObstacleSubType.RuneBox_Normal:
                mGameRunData.mRuneStone++;
                mLevelStatistic.mTakeObstacle++;
                int crystalVal = CountDatabase.GetCrystalByClassify(eRewardGetWay.Obstacle);
                if (mGameAddData.mRuneStoneAddition > 1f)
                {
                    crystalVal = (int)(crystalVal * mGameAddData.mRuneStoneAddition);
                }
                GainCrystal(crystalVal);
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break1);
                break;

            case RewardObstacleSubType.RuneBox_Switch:
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_break1);
                break;

            default:
                break;
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void TakeItemEvent(Event_Item_TakeItem _takeItem)
    {
        mGameRunData.mKillEmenyAmout++;
        mLevelStatistic.mTakeEnemy++;

        // BOSSAtk counts toward the level statistics, while Enenger and SpeedUp count as items
        // gained.
        switch (_takeItem.mItemType)
        {
            case ItemSubType.BOSSAtk:
                {
                    mLevelStatistic.mTakeBossAtk++;
                    break;
                }
            case ItemSubType.Enenger:
                {
                    mGameRunData.mGetItem += 1;
                    break;
                }
            case ItemSubType.SpeedUp:
                {
                    mGameRunData.mGetItem += 1;
                    break;
                }
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
    {
        // Dead objects that are not SpriteUnit are logged and skipped, and only Enemy stamps earn
        // crystals.
        SpriteUnit _unit = _unitdead.mDeadSpr as SpriteUnit;
        if (_unit == null)
        {
            Debug.LogError("单位死亡的类型不能转换");
            return;
        }

        SpriteStampBase _base = _unit.mSpriteStamp;
        if (_base.mBaseType == eEditorSpriteType.Enemy)
        {
            SStamp_Enemy mstamp = _base as SStamp_Enemy;
            mGameRunData.mKillEmenyAmout++;
            mLevelStatistic.mTakeEnemy++;
            if (mstamp.mIsElite)
            {
                mGameRunData.mKillEliteEnemy++;
            }
            // Deaths by either mid-attack type count as clamped enemies.
            if (_unitdead.mDieType == eUnitDieType.AllMidAtk || _unitdead.mDieType == eUnitDieType.HalfMidatk)
            {
                mGameRunData.mClampEnemy++;
            }

            int score = CountDatabase.GetCrystalByClassify(eRewardGetWay.Enemy);

            float enemyRatio = 1f;
            switch (mstamp.mSubType)
            {
                case EnemySubType.SpinBug:

                    mGameRunData.mL1SpinBug++;
                    enemyRatio = 0.2f;
                    break;

                case EnemySubType.PlierBug:

                    mGameRunData.mL1PlierBug++;
                    enemyRatio = 0.7f;
                    break;

                case EnemySubType.JumpBug:

                    mGameRunData.mL1JumpBug++;
                    enemyRatio = 1.5f;
                    break;

                case EnemySubType.FatBug:

                    mGameRunData.mL1FatBug++;
                    enemyRatio = 1.5f;
                    break;

                case EnemySubType.Honeybee:

                    mGameRunData.mL1Honeybee++;
                    enemyRatio = 1f;
                    break;

                case EnemySubType.TinyFly:
                    mGameRunData.mL2TinyFly++;

                    enemyRatio = 0.2f;
                    break;

                case EnemySubType.Firemoth:
                    mGameRunData.mL2Firemoth++;

                    enemyRatio = 1.2f;
                    break;

                case EnemySubType.SkullFly:
                    mGameRunData.mL2SkullFly++;

                    enemyRatio = 0.6f;
                    break;

                case EnemySubType.Nincada:
                    mGameRunData.mL2Nincada++;

                    enemyRatio = 1.5f;
                    break;

                case EnemySubType.ThunderHead:
                    mGameRunData.mL2ThunderHead++;

                    enemyRatio = 1f;
                    break;

                case EnemySubType.JellyfishBoom:
                    mGameRunData.mL3JellyfishBoom++;

                    enemyRatio = 0.7f;
                    break;

                case EnemySubType.JellyfishNormal:
                    mGameRunData.mL3JellyfishNormal++;

                    enemyRatio = 0.7f;
                    break;

                case EnemySubType.JellyfishSlowDown:
                    mGameRunData.mL3JellyfishSlowDown++;

                    enemyRatio = 0.7f;
                    break;

                case EnemySubType.Spider:
                    mGameRunData.mL3Spider++;

                    enemyRatio = 1f;
                    break;

                case EnemySubType.Dorado:
                    mGameRunData.mL3Dorado++;

                    enemyRatio = 1.5f;
                    break;

                case EnemySubType.HugeMouth:
                    mGameRunData.mL3HugeMouth++;

                    enemyRatio = 1f;
                    break;

                default:
                    break;
            }
            score = (int)(enemyRatio * score);
            if (mUnit.mainPlayer.mIsSpeedUp)
            {
                mGameRunData.mItemSpeedKill++;
            }
            AddRunCrystalScore(score);
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void ChallengeStart(Event_Game_ChallengeStart _challenge)
    {
        // Every challenge start counts toward the level total, whatever its result.
        mLevelStatistic.mTotal_Challenge++;
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void ChallengeEnd(Event_Game_ChallengeEnd _challenge)
    {
        // Only a ResultState of 1 counts as a taken challenge; in special mode it is also counted
        // as a fly challenge.
        if (_challenge.mChallenge.ResultState == 1)
        {
            mGameRunData.mChallengeAmout++;
            mLevelStatistic.mTakeChallenge++;

            if (mMap.SecrtionMgr.mRunSectionType == eLevelSectionType.SpecialMode)
            {
                mGameRunData.mFlyChallenge++;
            }
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void LoopAddEvent(Event_Game_LoopAdd _challenge)
    {
        mGameRunData.mNowLoop = _challenge.mNowLoop;
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void LevelStartEvent(Event_Game_LevelStart _levelStart)
    {
        // GLP_GameProcessHandler broadcasts this at the end of GameStartSection, so counting
        // restarts with each level.
        mLevelStatistic = new LevelStatisticsDatas();
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void LevelEndEvent(Event_Game_LevelEnd _Levelend)
    {
        LevelLogicData datalevel = _Levelend.mEndCreateData;
        // The ending level gets this statistics object itself, and the run data records the level.
        // Bonuses are then rolled and announced.
        datalevel.mStatisticsData = mLevelStatistic;

        mGameRunData.AddThroughLevel(datalevel);
        RollBonuses();
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void SectionEnd(Event_Game_SectionEnd _sectionend)
    {
        SectionUnitTray trya = _sectionend.mSection.mSectionUnitMgr;

        // Section totals add into the level's totals so that the taken counts can be compared with
        // what was available.
        mLevelStatistic.mTotal_Crystal += trya.mTotal_Crystal;
        mLevelStatistic.mTotal_Enemy += trya.mTotal_Enemy;
        mLevelStatistic.mTotal_Obstacle += trya.mTotal_Obstacle;
        mLevelStatistic.mTotal_CrystalBox += trya.mTotal_CrystalBox;
        mLevelStatistic.mTotal_SpecialReward += trya.mTotal_SpecialReward;
        mLevelStatistic.mTotal_TakeBossAtk += trya.mTotal_BossAtk;

        mLevelStatistic.mSectionNumber++;
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void PlayerHurtEvent(Event_State_HpChange _trigger)
    {
        if (_trigger.mHpChange < 0)
        {
            // Only HP decreases count as damage taken.
            mLevelStatistic.mTakeDamage++;
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void ResetGame(Event_Game_StartToReset _revive)
    {
        // Revive broadcasts false, so scores are kept; the first start broadcasts true and clears
        // them.
        if (_revive.mIsClearSocre)
        {
            Reset();
        }
    }

    #endregion 事件

    #region Override

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
        // Init runs at Start rather than at Initialize, so fields stay null until the stage
        // starts.
        Init();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        base.Destory();

        // The run data must be handed over before mGameRunData is set to null below.
        mGlobalData.mGameReturnData = mGameRunData;

        EventInterface.UnRegistEventListener(this);

        mGlobalData = null;
        mUnit = null;
        mMap = null;
        mUIMgr = null;
        mhGame = null;
        mCameraMove = null;

        mGameRunData = null;
        mGameAddData = null;
        mGameChangeData = null;
    }

    public override void Update()
    {
        base.Update();
    }

    #endregion Override
}
