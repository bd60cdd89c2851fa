/*
 * Decides whether a growth mission's condition is met, using the current run's GameRunData.
 * HandlMissionComplete reads the tray's target, saved value and condition id. It then dispatches
 * to SetTotalAddhandle for counter conditions, or to a handler that scans the run's list of
 * created levels. Counter conditions with is_addup set add the run's counter onto the tray's
 * mSaveValue and write the sum back, so the tray carries progress between calls. The
 * level-scanning handlers recount the whole level list on each call and leave mSaveValue alone,
 * and any condition id without a case returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionFactory
{
    #region 更加配置规则分析逻辑
    /// <summary>
    /// Passes only from the second loop on, when the damage taken across all levels recorded for
    /// the previous loop totals at most _target. Example: mNowLoop is 3 and the loop-2 levels took
    /// 4 and 6 damage, so the sum is 10; a target of 10 passes and 9 fails. If no level belongs to
    /// the previous loop, the sum stays 0 and any non-negative target passes.
    /// </summary>
    protected static bool LessHarmThrough_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        //只有2周目以上才有规律
        if (_gameRundata.mNowLoop < 2)
        {
            return false;
        }

        // harmall is an int, so mTakeDamage values are summed as integers before the comparison
        // with the double target.
        int harmall = 0;

        //找到上一週目的所有关卡
        List<LevelLogicData> tworldlist = _gameRundata.mLevelCreateData;

        for (int i = 0; i < tworldlist.Count; i++)
        {
            LevelLogicData one = tworldlist[i];
            if (one.mLoop == _gameRundata.mNowLoop - 1)
            {
                harmall += one.mStatisticsData.mTakeDamage;
            }
        }

        if (harmall <= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Finds the highest loop number among levels flagged as loop-end levels and passes when it
    /// reaches _target. Example: loop-end levels in loops 1 and 2 give 2, so a target of 2 passes
    /// and 3 fails. With no loop-end level the value stays 0, so only a target of 0 or less passes.
    /// </summary>
    protected static bool ThroughLoopX_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        int looplen = 0;

        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for (int i = 0; i < LevelCreateData.Count; i++)
	    {
            LevelLogicData one = LevelCreateData[i];
            if (one.mIsLoopEndLevel && one.mLoop > looplen)
            {
                looplen = one.mLoop;
            }
	    }

        if (looplen >= _target)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Ignores _target and passes as soon as any SpecialMode level in the list shows zero or less
    /// damage taken, so one such level is enough.
    /// </summary>
    protected static bool FlyLevelNoHarm_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for (int i = 0; i < LevelCreateData.Count; i++)
        {
            LevelLogicData one = LevelCreateData[i];
            //必须通过飞机子关卡,而且必须无伤
            if (one.mLevelSectionType == eLevelSectionType.SpecialMode
                && one.mStatisticsData.mTakeDamage <= 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Counts levels of every section type whose recorded damage is zero or less, and passes when
    /// that count reaches _target. For example, 3 undamaged levels out of 5 meet a target of 3.
    /// </summary>
    protected static bool LevelNoHarm_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        int noharm = 0;

        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for (int i = 0; i < LevelCreateData.Count; i ++)
        {
            LevelLogicData one = LevelCreateData[i];
            //玩家没有受伤
            if (one.mStatisticsData.mTakeDamage <= 0)  
            {
                ++noharm;
            }
        }

        if (noharm >= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts FreeMode and SpecialMode levels together, and passes when the count reaches _target;
    /// BossMode levels do not add to the count.
    /// </summary>
    protected static bool ThroughLevelX_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        int Count = 0;
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for(int i = 0 ; i < LevelCreateData.Count; i++)
        {
            LevelLogicData one = LevelCreateData[i];
            if(one.mLevelSectionType == eLevelSectionType.FreeMode ||
                one.mLevelSectionType == eLevelSectionType.SpecialMode)
            {
                ++Count;
            }
        }

        if (Count >= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Here _target is compared with a level's loop number, not with a count: the check passes if
    /// any BossMode level was played in loop _target or later. Example: with _target 2, a boss
    /// level from loop 1 fails and one from loop 2 passes.
    /// </summary>
    protected static bool ThroughBossLevel_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for(int i = 0 ; i < LevelCreateData.Count; i ++)
        {
            LevelLogicData one = LevelCreateData[i];
            if(one.mLevelSectionType == eLevelSectionType.BossMode && 
               one.mLoop >=  _target)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Counts levels whose mLevelScore is 3 or more, and passes when the count reaches _target;
    /// when _isBoss is true, only BossMode levels count. Example: non-boss levels scored 3, 2 and 3
    /// give a count of 2, which meets a target of 2 with _isBoss false but gives 0 with it true.
    /// </summary>
    protected static bool GetEvaluateS(GameRunData _gameRundata, double _target,bool _isBoss)
    {
        int Count = 0;
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for(int i = 0 ; i < LevelCreateData.Count; i ++)
        {
            LevelLogicData one = LevelCreateData[i];
            if(one.mStatisticsData.mLevelScore >= 3)
            {
                if(_isBoss == true)
                {
                    if(one.mLevelSectionType == eLevelSectionType.BossMode)
                    {
                        ++Count;
                    }
                }
                else
                {
                    ++Count;
                }
            }
        }
        if(Count >= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uses the same count as GetEvaluateS but with a threshold of 2 instead of 3, so levels scored
    /// 3 also count here. Example: scores 3, 2 and 1 give a count of 2.
    /// </summary>
    protected static bool GetEvaluateA(GameRunData _gameRundata, double _target, bool _isBoss)
    {
        int Count = 0;
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for(int i = 0 ; i < LevelCreateData.Count; i ++)
        {
            LevelLogicData one = LevelCreateData[i];
            if(one.mStatisticsData.mLevelScore >= 2)
            {
                if(_isBoss == true)
                {
                    if(one.mLevelSectionType == eLevelSectionType.BossMode)
                    {
                        ++Count;
                    }
                }
                else
                {
                    ++Count;
                }
            }
        }
        if(Count >= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts SpecialMode levels only and passes when the count reaches _target.
    /// </summary>
    protected static bool ThroughSpecialLevel_Handler(GameRunData _gameRundata, MissionTray _missionTray, double _target)
    {
        int Count = 0;
        List<LevelLogicData> LevelCreateData = _gameRundata.mLevelCreateData;
        for (int i = 0; i < LevelCreateData.Count; i++)
        {
            LevelLogicData one = LevelCreateData[i];
            if (one.mLevelSectionType == eLevelSectionType.SpecialMode)
            {
                ++Count;
            }
        }
        if (Count >= _target)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// With _isAddup false, only this run's _Current is compared with _Target and mSaveValue is
    /// left untouched. With it true, the run value is added to _saveValue and the sum is written to
    /// mSaveValue; on reaching the target, the stored value is clamped to _Target. Example: saved
    /// 50, current 30 and target 100 store 80 and return false. A later call with saved 80 and
    /// current 25 reaches 105, stores 100 and returns true.
    /// </summary>
    protected static bool SetTotalAddhandle(double _Current, double _saveValue,double _Target, MissionTray _missionTray, bool _isAddup)
    {
        if (_isAddup)
        {
            double total = _Current + _saveValue;
            _missionTray.mSaveValue = total;
            if (total >= _Target)
            {
                // Clamping keeps mSaveValue at the target instead of the overshoot: 100 rather
                // than 105 in the example above.
                _missionTray.mSaveValue = _Target;//强制赋值
                return true;
            }
        }
        else if (_Current >= _Target)
	    {
            return true;
	    }
        return false;
    }
    #endregion

    //--分析当前的成长任务是否通过
    public static bool HandlMissionComplete(GameRunData _gameRundata, MissionTray _missionTray)
    {
        // Starts false, so any condition id without a case below reports the mission as not
        // complete.
        bool isComplete = false;
        double target = _missionTray.mConfig.value1;//目标值
        double saveValue = _missionTray.mSaveValue; //总值
        Config_Condition ccfg = _missionTray.mCurrectCondition;
        // The condition's numeric id is cast directly to eConditionConfig, so ids must match that
        // enum's values to reach a case.
        eConditionConfig cid = (eConditionConfig)ccfg.id;
        // Any positive is_addup makes counter conditions accumulate across calls through
        // mSaveValue, while zero or less compares only the current run's counter. The
        // level-scanning handlers do not read this flag.
        bool isAddup = ccfg.is_addup > 0 ? true : false;
        switch (cid)
        {
            #region 固定累加规则-需要保存计数器
            // Each Total/non-Total pair below reads the same run counter; for example,
            // GainCrystalTotal and GainCrystal both read mCrystal. Only the condition's is_addup
            // flag decides whether they accumulate.
            case eConditionConfig.GainCrystalTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mCrystal, saveValue, target, _missionTray, isAddup);  
                break;
            case eConditionConfig.GainGoldTotal:
                // The gold conditions read mCrystalScore from the run data.
                isComplete = SetTotalAddhandle(_gameRundata.mCrystalScore, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.KillEmenyTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mKillEmenyAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.DestroyCrystalBoxTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mCrystalBox, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.ChallengeCompleteTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mChallengeAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainAntiqueTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mAntiqueAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainSpacialRewardTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mSpcialReward, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.DestroyRuneStoneTotal:
                isComplete = SetTotalAddhandle(_gameRundata.mRuneStone, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainCrystal:
                isComplete = SetTotalAddhandle(_gameRundata.mCrystal, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainGold:
                isComplete = SetTotalAddhandle(_gameRundata.mCrystalScore, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.KillEmeny:
                isComplete = SetTotalAddhandle(_gameRundata.mKillEmenyAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.DestroyCrystalBox:
                isComplete = SetTotalAddhandle(_gameRundata.mCrystalBox, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.ChallengeComplete:
                isComplete = SetTotalAddhandle(_gameRundata.mChallengeAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainAntique:
                isComplete = SetTotalAddhandle(_gameRundata.mAntiqueAmout, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainSpecialReward:
                isComplete = SetTotalAddhandle(_gameRundata.mSpcialReward, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.DestroyRuneStone:
                isComplete = SetTotalAddhandle(_gameRundata.mRuneStone, saveValue, target, _missionTray, isAddup);
                break;
            #endregion
            #region 根据每关进行累加的规则,需要遍历 - 需要计数器
            // Apart from the two flight counters, the cases in this group recount from
            // mLevelCreateData on every call and never write mSaveValue.
            case eConditionConfig.ThroughSpecialLevel: //穿越(X)隧道
                isComplete = ThroughSpecialLevel_Handler(_gameRundata, _missionTray,target);
                break;
            case eConditionConfig.ThroughBossLevel://穿越(X)World关卡
                isComplete = ThroughBossLevel_Handler(_gameRundata, _missionTray,target);
                break;
            case eConditionConfig.ThroughLevelX:   //穿越(X)关卡
                isComplete = ThroughLevelX_Handler(_gameRundata, _missionTray, target);
                break;
            case eConditionConfig.LevelNoHarm: //n个关卡无需
                isComplete = LevelNoHarm_Handler(_gameRundata,_missionTray, target);
                break;
            case eConditionConfig.FlyLevelNoHarm:  //无损通过一次飞行子关卡
                isComplete = FlyLevelNoHarm_Handler(_gameRundata, _missionTray, target);
                break;
            case eConditionConfig.FlyLevelChallenge://飞行关卡随机挑战者
                // Flight challenges and flight gold go through SetTotalAddhandle like the counters
                // above, so they follow is_addup.
                isComplete = SetTotalAddhandle(_gameRundata.mFlyChallenge, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.FlyLevelGainGold: //飞行关卡获得金币
                isComplete = SetTotalAddhandle(_gameRundata.mFlyGlodCoin, saveValue, target, _missionTray, isAddup);
                break;		                 
            #endregion
            #region 无特殊计数器api  --暂时没有解析-万物归一
            // Passes once a loop-end level has been recorded with a loop number of at least the
            // target.
            case eConditionConfig.ThroughLoopX:    //通过n个轮回
                isComplete = ThroughLoopX_Handler(_gameRundata, _missionTray, target);
                break;
            #endregion

            #region 获得某种道具的数量
            // The item and enemy counters in this group all accumulate through SetTotalAddhandle
            // under the same is_addup rule.
            case eConditionConfig.SpeedGainCrystal: //高速获得的水晶数量
                isComplete = SetTotalAddhandle(_gameRundata.mItemSpeedCrystal, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.SpeedKillEnemy:   //高速状态下击杀怪物
                isComplete = SetTotalAddhandle(_gameRundata.mItemSpeedKill, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.ClampEnemy:       //永久摄取任意怪物
                isComplete = SetTotalAddhandle(_gameRundata.mClampEnemy, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.BonusesReach://奖励到达数量
                isComplete = SetTotalAddhandle(_gameRundata.mBonuses, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GetItem:
                isComplete = SetTotalAddhandle(_gameRundata.mGetItem, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.KillEliteEnemy://击杀精英怪
                isComplete = SetTotalAddhandle(_gameRundata.mKillEliteEnemy, saveValue, target, _missionTray, isAddup);
                break;
            #endregion
            #region 给予玩家增加timor值的技能
            case eConditionConfig.GainAdvancedCrystalTotal://获得(X)高级水晶
                isComplete = SetTotalAddhandle(_gameRundata.mAdvancedCrystal, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainAdvancedCrystal:
                isComplete = SetTotalAddhandle(_gameRundata.mAdvancedCrystal, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.BuySkills:
                isComplete = SetTotalAddhandle(_gameRundata.mBuySkills, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainSunBadge://你获得X赫米代尔的胸标
                isComplete = SetTotalAddhandle(_gameRundata.mSunBadge, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.GainSunBadgeTotal://获取(X)赫米代尔的胸标
                isComplete = SetTotalAddhandle(_gameRundata.mSunBadge, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.LessHarmThrough://之前循环内无需通过（1次）World 10 关卡
                // Passes only from the second loop on, when the previous loop's summed damage is
                // within the target.
                isComplete = LessHarmThrough_Handler(_gameRundata, _missionTray, target);
                break;
            #endregion

            #region 获得图鉴
            case eConditionConfig.L1GetSoreheadFlower://World 1获得疼痛类花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL1SoreheadFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L1GetCrystalFlower://World 1 获得结晶化的花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL1CrystalFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L1KillFatBug://World 1  杀死潮重
                isComplete = SetTotalAddhandle(_gameRundata.mL1FatBug, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L1KillJumpBug://World1 杀死跳跃虫
                isComplete = SetTotalAddhandle(_gameRundata.mL1JumpBug, saveValue, target, _missionTray, isAddup);
                break;
            #endregion
            #region 关卡评价
            case eConditionConfig.GainEvaluateS: //获得（X）（半数？）S评价
                // The target here comes from config: the count of S-scored levels of any type must
                // reach value1.
                isComplete = GetEvaluateS(_gameRundata, target, false); 
                break;
            case eConditionConfig.GainEvaluateA://获得 （半数？） A及以上（A，S）评价 ！！！---
                isComplete = GetEvaluateA(_gameRundata, target, false); 
                break;
            case eConditionConfig.GainBossEvaluateS://获得一个Boss World S级评价
                // The boss evaluation cases ignore value1 and pass a fixed target of 1, so one
                // qualifying BossMode level is enough; the float literal widens to double.
                isComplete = GetEvaluateS(_gameRundata, 1.0f, true);   //获得 一个Boss World S级评价
                break;
            case eConditionConfig.GainBossEvaluateA://获得一个Boss World的A及以上的（A，S）评价
                // A boss A evaluation is met by a BossMode level scored 2 or more.
                isComplete = GetEvaluateA(_gameRundata, 1.0f, true);   //获得 一个Boss World A级评价
                break;
            #endregion
            #region 图鉴记录逻辑
            case eConditionConfig.L2DegradeThorns://World  2 退化荆棘数量
                isComplete = SetTotalAddhandle(_gameRundata.mL2Thorns, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L2KillNincada://World 2 击杀尼金特虫
                isComplete = SetTotalAddhandle(_gameRundata.mL2Nincada, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L2KillFiremoth://World 2 击杀火蛾
                isComplete = SetTotalAddhandle(_gameRundata.mL2Firemoth, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L2GetCactus://World 2 获得沙漠花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL2CactusFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L2GetSmashFlower://World 2 获得暗哑类花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL2SmashFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L3KillSpider://World 3 击杀残暴蜘蛛
                isComplete = SetTotalAddhandle(_gameRundata.mL3Spider, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L3KillDorado://World xxx3 杀死 断轮
                isComplete = SetTotalAddhandle(_gameRundata.mL3Dorado, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L3GetTrickFlower://Wordl3 获取戏谑花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL3BoomFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L3GetEatLighter: //World3 获取吸光花朵
                isComplete = SetTotalAddhandle(_gameRundata.mL3EatLightFlower, saveValue, target, _missionTray, isAddup);
                break;
            case eConditionConfig.L3GetIceBall://World3 获取冶结球
                isComplete = SetTotalAddhandle(_gameRundata.mL3FrezeCrystalFlower, saveValue, target, _missionTray, isAddup);
                break;
            #endregion
            // Unhandled ids leave isComplete false and do not modify mSaveValue.
            default:
                break;
        }
        return isComplete;
    }
}
