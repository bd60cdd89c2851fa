/*
 * Computes end-of-level grades and reward bundles made of a crystal count plus a list of
 * AntiqueData items. Init must run first: it fetches the module handlers and stores the general
 * handler. That handler's run data (bonus factor, history of created levels) and add data
 * (challenge and crystal box multipliers) feed the reward methods. Each reward method asks
 * CountDatabase for a crystal count and a coin count for its reward way, turns the coins into
 * per-level counts, and GetAntiqueByIns expands those counts into items tagged with a scene. The
 * evaluate methods read the statistics of the last created level and grade take/total rates
 * against thresholds that rise with difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 用于评价和奖励计算的辅助数值
/// </summary>
public class GLP_ValuelAssist
{
    /// <summary>
    /// Filled by Init; the reward and evaluate methods dereference mMap, mGlobalData and
    /// mGeneralHandler, so calling them before Init throws a null reference.
    /// </summary>
    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHCameraMove mCameraMove;
    public MHGame mhGame;
    public GLP_GeneralHandler mGeneralHandler;
    //输出文字
    string mPrintStr = string.Empty;

	//构造函数
	public GLP_ValuelAssist()
    {
    }

    /// <summary>
    /// Must run before any other member. _general supplies mGameRunData and mGameAddData, which
    /// later calls read at call time rather than copying.
    /// </summary>
    public void Init(GLP_GeneralHandler _general)
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mhGame = ToolInterface.GetMoudleHandler<MHGame>();
        mGeneralHandler = _general;
    }

    /// <summary>
    /// 获取甲壳虫的奖励
    /// </summary>
    /// <returns></returns>
    public RewardReturn GetRewardFromCrystalBug()
    {
        //数据基础选取
        RewardReturn mReward = new RewardReturn();
        // Scene comes from the general handler here, while the challenge and crystal box rewards
        // take it from mMap's current create data.
        int scene = mGeneralHandler.GetCurrectSceneIndex();
        int dif = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        // The run's bonus value scales both the coin count and the coin-to-antique conversion
        // below.
        float life = mGeneralHandler.mGameRunData.mBonuses;

        //获取甲壳虫的水晶奖励
        int crystal = CountDatabase.GetCrystalByClassify(eRewardGetWay.EndBox);

        //获取文物币个数
        int coinNumber = CountDatabase.GetAntiqueCoinNumberClassify(eRewardGetWay.EndBox, life);
        //用文物币获取文物反向数据
        List<int> antiqueNum = CountDatabase.Get_AntiqueNumber_FormInCoin(coinNumber, life, 0, 0, 1, 1, 1);
        //获取文物
        mReward.mCrystal = crystal;
        // The returned list holds one count per antique level; GetAntiqueByIns turns index i into
        // items of level i + 1.
        mReward.AntiqueData = GetAntiqueByIns(antiqueNum, scene);
        //万事俱备

        return mReward;
    }
    /// <summary>
    /// 获取冰晶出现的奖励
    /// </summary>
    /// <returns></returns>
    public RewardReturn GetRewardFromFrezeCrystal()
    {
        //数据基础选取
        RewardReturn mReward = new RewardReturn();
        int scene = mGeneralHandler.GetCurrectSceneIndex();
        int dif = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        float life = mGeneralHandler.mGameRunData.mBonuses;

        //获取冰晶的水晶奖励
        int crystal = CountDatabase.GetCrystalByClassify(eRewardGetWay.CrystalBox);

        //获取文物币个数
        int coinNumber = CountDatabase.GetAntiqueCoinNumberClassify(eRewardGetWay.CrystalBox, life);
        //用文物币获取文物反向数据
        List<int> antiqueNum = CountDatabase.Get_AntiqueNumber_FormInCoin(coinNumber, life, 0, 0, 1, 1, 1);
        //获取文物
        mReward.mCrystal = crystal;
        // Uses the CrystalBox reward way, the same source as GetRewardFromCrystalBox, but without
        // the mCrystalBoxAdd multiplier.
        mReward.AntiqueData = GetAntiqueByIns(antiqueNum, scene);
        //万事俱备
        return mReward;
    }

    /// <summary>
    /// 获取挑战模式的奖励
    /// </summary>
    /// <returns></returns>
    public RewardReturn GetRewardFromChallenge()
    {
        //数据基础选取
        RewardReturn mReward = new RewardReturn();
        //记录关卡概数
        float life = mGeneralHandler.mGameRunData.mBonuses;
        // Scene is read from the map's current create data rather than from GetCurrectSceneIndex.
        int scene = mMap.SecrtionMgr.mCurrectCreateData.mSceneIndex;

        //获取挑战模式的水晶奖励
        int crystal = CountDatabase.GetCrystalByClassify(eRewardGetWay.Challenge);

        //获取文物币个数
        int coinNumber = CountDatabase.GetAntiqueCoinNumberClassify(eRewardGetWay.Challenge, life);

        // The multiplier is applied only above 1, so a value of 1 or less never lowers the reward.
        // The cast truncates: 30 crystals × 1.25 = 37.5 becomes 37.
        if (mGeneralHandler.mGameAddData.mChallengeAddScore > 1)
        {
            crystal = (int)(crystal * mGeneralHandler.mGameAddData.mChallengeAddScore);
        }

        //用文物币获取文物反向数据
        mReward.mCrystal = crystal;
        // Passes a different trailing flag pattern (0, 1, 1, 1, 0) than the end box and bug
        // rewards (0, 0, 1, 1, 1).
        List<int> antiqueNum = CountDatabase.Get_AntiqueNumber_FormInCoin(coinNumber, life, 0, 1, 1, 1, 0);
        //做一个概率提升，不一定加一个硬币
        if (mGeneralHandler.mGameAddData.mChallengeAdditionRate > 0)
        {
            // Uniform roll in [0, 1]; with mChallengeAdditionRate 0.3 the extra item is granted on
            // roughly 30% of calls.
            float rate = UnityEngine.Random.Range(0f, 1f);
            if (rate < mGeneralHandler.mGameAddData.mChallengeAdditionRate)
            {
                // Slot 2 becomes level-3 items in GetAntiqueByIns. The list must have at least
                // three entries, or this indexing throws.
                antiqueNum[2] += 1;
            }
        }
        //获取文物
        mReward.AntiqueData = GetAntiqueByIns(antiqueNum, scene);
        //万事俱备
        return mReward;
    }

    /// <summary>
    /// 获取水晶宝箱的奖励
    /// </summary>
    /// <returns></returns>
    public RewardReturn GetRewardFromCrystalBox()
    {
        //数据基础选取
        RewardReturn mReward = new RewardReturn();
        float life = mGeneralHandler.mGameRunData.mBonuses;
        int scene = mMap.SecrtionMgr.mCurrectCreateData.mSceneIndex;

        //获取水晶宝箱的水晶奖励
        int crystal = CountDatabase.GetCrystalByClassify(eRewardGetWay.CrystalBox);

        //获取文物币个数
        int coinNumber = CountDatabase.GetAntiqueCoinNumberClassify(eRewardGetWay.CrystalBox, life);
        // Unlike the challenge multiplier, mCrystalBoxAdd is applied unconditionally, so a value
        // below 1 shrinks the reward. Both results truncate: 7 coins × 1.5 = 10.5 gives 10.
        coinNumber = (int)(coinNumber * mGeneralHandler.mGameAddData.mCrystalBoxAdd);
        mReward.mCrystal = (int)(crystal * mGeneralHandler.mGameAddData.mCrystalBoxAdd);
        //用文物币获取文物反向数据
        List<int> antiqueNum = CountDatabase.Get_AntiqueNumber_FormInCoin(coinNumber, life, 0, 1, 1, 1, 0);
        //获取文物
        mReward.AntiqueData = GetAntiqueByIns(antiqueNum, scene);
        //万事俱备
        return mReward;
    }

    /// <summary>
    /// 获取终点小关卡宝箱的奖励
    /// </summary>
    /// <returns></returns>
    public RewardReturn GetRewardFromEndBox(int _Evaluate, bool _isBoss)
    {
        //数据基础选取
        RewardReturn mReward = new RewardReturn();
        // Rewards are based on the most recently created level. The method returns null when none
        // exists, so callers must handle a null result.
        int laskIndex = mGeneralHandler.mGameRunData.mLevelCreateData.Count;
        if (laskIndex <= 0)
        {
            Debug.LogError("出现问题，上一关的数据为空");
            return null;
        }
        LevelLogicData LastLevel = mGeneralHandler.mGameRunData.mLevelCreateData[laskIndex - 1];
        int scene = LastLevel.mSceneIndex;
        int dif = LastLevel.mDifficulty;
        LevelStatisticsDatas mStatisticsData = LastLevel.mStatisticsData;
        float life = mGeneralHandler.mGameRunData.mBonuses;
        //获取评价系数
        float addRate = 0.5f;
        // Grades 0 to 3 map to 0.5, 0.7, 0.9 and 1.1. Any other value keeps the default 0.5.
        switch (_Evaluate)
        {
            case 0:
                addRate = 0.5f;
                break;
            case 1:
                addRate = 0.7f;
                break;
            case 2:
                addRate = 0.9f;
                break;
            case 3:
                addRate = 1.1f;
                break;
        }
        //获取终点宝箱的水晶奖励
        int crystal = CountDatabase.GetCrystalByClassify(eRewardGetWay.EndBox);

        //获取文物币个数
        int coinNumber = CountDatabase.GetAntiqueCoinNumberClassify(eRewardGetWay.EndBox, life);
        // Coins are scaled by the grade before the boss doubling. Crystals are doubled first and
        // scaled at assignment. Example at grade 2 for a boss: 10 coins → 9 → 18, and 20 crystals
        // → 40 → 36.
        coinNumber = (int)(coinNumber * addRate);
        if (_isBoss)
        {
            crystal *= 2;
            coinNumber *= 2;
        }
        //用文物币获取文物反向数据
        List<int> antiqueNum = CountDatabase.Get_AntiqueNumber_FormInCoin(coinNumber, life, 0, 0, 1, 1, 1);
        mReward.mCrystal = (int)(crystal * addRate);
        //获取文物
        mReward.AntiqueData = GetAntiqueByIns(antiqueNum, LastLevel.mSceneIndex);

        //检查限时文物
        if (mGlobalData.mLevelPreData.mAntiqueList.Count > 0)
        {
            // Pops the head of the global limited-time antique queue, so each queued antique is
            // granted at most once, one per end-box reward.
            AntiqueData antiqueOut = mGlobalData.mLevelPreData.mAntiqueList[0];
            mGlobalData.mLevelPreData.mAntiqueList.RemoveAt(0);
            mReward.AntiqueData.Add(antiqueOut);
        }

        //万事俱备
        return mReward;
    }

    /// <summary>
    /// Expands per-level counts into individual items. Index i gives mLevel i + 1, and counts of
    /// zero or below are skipped. Example: {0, 2, 1} yields two level-2 items and one level-3 item.
    /// </summary>
    protected List<AntiqueData> GetAntiqueByIns(List<int> _InList, int _scene)
    {
        List<AntiqueData> mOutList = new List<AntiqueData>();
        for (int i = 0; i < _InList.Count; i++)
        {
            int num = _InList[i];
            if (num <= 0)
            {
                continue;
            }
            for (int j = 0; j < num; j++)
            {
                AntiqueData newData = new AntiqueData();
                newData.mLevel = i + 1;
                newData.mScene = _scene;
                mOutList.Add(newData);
            }
        }
        return mOutList;
    }


    /// <summary>
    /// 获取Boss关结束评价
    /// </summary>
    /// <returns></returns>
    public int GetBossLevelEndEvaluate()
    {

        // Returns -1 when no level has been created yet.
        int laskIndex = mGeneralHandler.mGameRunData.mLevelCreateData.Count;
        if (laskIndex <= 0)
        {
            Debug.LogError("出现问题，上一关的数据为空");
            return -1;
        }
        LevelLogicData LastLevel = mGeneralHandler.mGameRunData.mLevelCreateData[laskIndex - 1];
        int dif = LastLevel.mDifficulty;
        LevelStatisticsDatas mStatisticsData = LastLevel.mStatisticsData;

        // GetValidRate returns -1 when the boss attack total is zero; the grade then stays 0.
        float atkRate = GetValidRate(mStatisticsData.mTakeBossAtk, mStatisticsData.mTotal_TakeBossAtk);

        int totalLevel = 0;
        int totalLevelNumer = 0;
        if (atkRate >= 0)
        {
            //计算Boss打击评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.5f, 0.6f, 0.7f };
            // Thresholds rise by 0.015 per difficulty step. At dif 10 they are 0.65, 0.75 and
            // 0.85, so a rate of 0.8 grades 2. With three thresholds this grade never exceeds 2.
            int level = GetEvaluateABCDS(atkRate, limites, dif * 0.015f);
            totalLevelNumer++;
            totalLevel += level;
        }
        int laskTotalLevel = totalLevel;
        // The only path to grade 3 is a top grade of 2 reached without taking any damage.
        if (laskTotalLevel == 2 && mStatisticsData.mTakeDamage == 0)
        {
            laskTotalLevel = 3;
        }

        return laskTotalLevel;
    }

    /// <summary>
    /// 获得关卡结束评价
    /// </summary>
    /// <returns></returns>
    public int GetLevelEndEvaluate()
    {
        // Resets the debug text that PrintValue accumulates and PrintOut logs at the end.
        ClearPrint();
        int laskIndex = mGeneralHandler.mGameRunData.mLevelCreateData.Count;
        if (laskIndex <= 0)
        {
            Debug.LogError("出现问题，上一关的数据为空");
            return -1;
        }
        LevelLogicData LastLevel = mGeneralHandler.mGameRunData.mLevelCreateData[laskIndex - 1];
        int dif = LastLevel.mDifficulty;
        PrintValue("类型", LastLevel.mLevelSectionType.ToString());
        PrintValue("Loop", LastLevel.mLoop);
        PrintValue("难度", dif);
        PrintValue("段落数量", LastLevel.mStatisticsData.mSectionNumber);
        LevelStatisticsDatas mStatisticsData = LastLevel.mStatisticsData;

        // Each rate is -1 when its total is zero, and that category is then left out of both the
        // sum and the count below.
        float rate_mTakeCrystal = GetValidRate(mStatisticsData.mTakeCrystal, mStatisticsData.mTotal_Crystal);
        float rate_mObstacle = GetValidRate(mStatisticsData.mTakeObstacle, mStatisticsData.mTotal_Obstacle);
        float rate_mTotal_CrystalBox = GetValidRate(mStatisticsData.mTakeCrystalBox, mStatisticsData.mTotal_CrystalBox);
        float rate_mTakeSpecialReward = GetValidRate(mStatisticsData.mTakeSpecialReward, mStatisticsData.mTotal_SpecialReward);
        float rate_mTakeEnemy = GetValidRate(mStatisticsData.mTakeEnemy, mStatisticsData.mTotal_Enemy);
        float rate_mTakeChallenge = GetValidRate(mStatisticsData.mTakeChallenge, mStatisticsData.mTotal_Challenge);

        PrintValue("受伤", mStatisticsData.mTakeDamage);
        PrintValue("分数", mStatisticsData.mCrystalScore);
        PrintValue("水晶个数", mStatisticsData.mTakeCrystal, mStatisticsData.mTotal_Crystal);

        PrintValue("障碍", mStatisticsData.mTakeObstacle, mStatisticsData.mTotal_Obstacle);

        PrintValue("水晶箱子", mStatisticsData.mTakeCrystalBox, mStatisticsData.mTotal_CrystalBox);
        PrintValue("特殊奖励", mStatisticsData.mTakeSpecialReward, mStatisticsData.mTotal_SpecialReward);
        PrintValue("敌人", mStatisticsData.mTakeEnemy, mStatisticsData.mTotal_Enemy);
        PrintValue("完成挑战", mStatisticsData.mTakeChallenge, mStatisticsData.mTotal_Challenge);
        // Sum and count of the per-category grades, each 0 to 2, used to form the average.
        int totalLevel = 0;
        int totalLevelNumer = 0;
        //取得所有的【内】数据
        if (rate_mTakeCrystal >= 0)
        {
            //计算水晶收集评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.3f, 0.4f, 0.5f };
            int level = GetEvaluateABCDS(rate_mTakeCrystal, limites, dif * 0.015f);
            totalLevelNumer++;
            totalLevel += level;
        }
        if (rate_mTotal_CrystalBox >= 0)
        {
            //计算箱子水晶收集评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.3f, 0.4f, 0.5f };
            int level = GetEvaluateABCDS(rate_mTotal_CrystalBox, limites, dif * 0.02f);
            totalLevelNumer++;
            totalLevel += level;


        }
        if (rate_mTakeSpecialReward >= 0)
        {
            //计算特殊收集评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.3f, 0.4f, 0.5f };
            int level = GetEvaluateABCDS(rate_mTakeSpecialReward, limites, dif * 0.012f);
            totalLevelNumer++;
            totalLevel += level;
        }
        if (rate_mTakeEnemy >= 0)
        {
            //计算击败敌人评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.25f, 0.35f, 0.45f };
            int level = GetEvaluateABCDS(rate_mTakeEnemy, limites, dif * 0.015f);
            totalLevelNumer++;
            totalLevel += level;
        }
        if (rate_mTakeChallenge >= 0)
        {
            //计算完成挑战评级，分数和评级ABCD（0 1 2 3）
            float[] limites = new float[3] { 0.5f, 0.6f, 0.7f };
            int level = GetEvaluateABCDS(rate_mTakeChallenge, limites, dif * 0.01f);
            totalLevelNumer++;
            totalLevel += level;
        }
        //得出一个平均数值
        float mAverageLevel = (float)totalLevel / (float)totalLevelNumer;
        // If every total was zero the division is 0f/0f, which is NaN. NaN fails every comparison
        // in GetEvaluateABCDS, so the final grade becomes 3.
        PrintValue("平均分数:", mAverageLevel.ToString());

        // Four thresholds give a final grade of 0 to 3. With no damage, a perfect average of 2
        // grades 3 at dif 0 (2 < 2.15). At dif 10 the thresholds rise by 0.2, and the same average
        // grades only 2 (2 < 2.05).
        float[] series = new float[4] { 1.4f, 1.6f, 1.85f, 2.15f };

        //最后在根据受到伤害扣除一些分数
        mAverageLevel -= (mStatisticsData.mTakeDamage * 0.18f);

        // Each damage point costs 0.18 of average. For example, an average of 1.5 with one hit
        // becomes 1.32, which grades 0 at dif 5 (first threshold 1.5).
        int lastLevel = GetEvaluateABCDS(mAverageLevel, series, dif * 0.02f);
        PrintValue("最终评价:", lastLevel.ToString());
        // Logs the summary at error level on every evaluation.
        PrintOut();
        return lastLevel;
    }

    protected void ClearPrint()
    {
        mPrintStr = string.Empty;
    }

    protected void PrintValue(string _Name, float _value)
    {
        mPrintStr += _Name + ":" + _value + "  ";
    }

    protected void PrintValue(string _Name, float _value, float _value2)
    {
        mPrintStr += _Name + ":" + _value + "/" + _value2 + "  ";
    }

    protected void PrintValue(string _Name, string _value)
    {
        mPrintStr += _Name + ":" + _value + "  ";
    }

    protected void PrintOut()
    {
        Debug.LogError(mPrintStr);
    }

    /// <summary>
    /// Returns the index of the first threshold, raised by _addRate, that the rate falls below; if
    /// none, returns Length - 1. The band above the last threshold therefore shares the last index.
    /// Example: limits {0.3, 0.4, 0.5} with add 0.1 give 1 for rate 0.45, and 2 for both 0.55 and
    /// 0.9.
    /// </summary>
    protected int GetEvaluateABCDS(float _rate, float[] _Limite, float _addRate)
    {
        for (int i = 0; i < _Limite.Length; i++)
        {
            if (_rate < (_Limite[i] + _addRate))
            {
                return i;
            }
        }
        return _Limite.Length - 1;
    }

    /// <summary>
    /// Same search as GetEvaluateABCDS but returns the unraised threshold value instead of its
    /// index. With an empty array, i - 1 is -1 and the indexing throws.
    /// </summary>
    protected float GetEvaluateScore(float _rate, float[] _Limite, float _addRate)
    {
        int i = 0;
        for (; i < _Limite.Length; i++)
        {
            if (_rate < (_Limite[i] + _addRate))
            {
                return (_Limite[i]);
            }
        }
        return (_Limite[i - 1]);
    }

    /// <summary>
    /// 用总数和完成数计算比例
    /// </summary>
    /// <param name="_take"></param>
    /// <param name="_total"></param>
    /// <returns></returns>
    protected float GetValidRate(int _take, int _total)
    {
        // A -1 sentinel marks a category with nothing to collect; callers test for >= 0 before
        // grading.
        if (_total <= 0)
        {
            return -1;
        }

        return (float)_take / (float)_total;
    }
}
