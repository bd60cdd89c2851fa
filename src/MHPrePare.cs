/*
 * Runs the preparation stage that sits between game runs. Start first merges the last run's result
 * into skill values, sun badges and saved statistics, and saves. It then hooks the per-frame
 * update and builds PrePareMgr from the preparation scene stamp. UI and loading events are
 * forwarded to PrePareMgr. When the loading smoke reports Open, the stage clears the run data and
 * replaces itself with GameRun.
 */
using UnityEngine;

using System;

public class MHPrePare : ModuleHandlerBase
{
    //这个不需要关连业务，所以扩展的时候要注意
    //----------------------------
    private MHGlobalData mGlobalData;
    private LoadResCache mCache;

    public PrePareMgr mPrePareMgr;

    //---------------------
    protected void StartToInit()
    {
        mCache = ToolInterface.GetCurretResCahce();

        // PrePareMgr.Init needs this stamp, so the current resource cache must already hold the
        // preparation scene prefab.
        PrepareSceneStamp sceneStamp = mCache.GetScript<PrepareSceneStamp>(ResNameTable.Scene_Prefab_PrepareMapRes);

        mPrePareMgr.Init(sceneStamp);

        //停止
        if (mGlobalData.mLoadSmoke.state == (int)eGameActiveState.Open)
        {
            // Loading smoke still open from the previous transition is backed off once the
            // preparation scene has been initialised.
            mGlobalData.mLoadSmoke.BackOff();
        }
        //播放声音

        mGlobalData.mSoundMgr.PlayBGM(eSoundPlay.music_prepare.ToString());
    }
    private void Update(TimeTick _tt)
    {
        mPrePareMgr.Update();
    }

    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void GameValueChange(Event_PreGame_SunBadge _Value)
    {
        mPrePareMgr.SetSunBadge(_Value.mValue,_Value.mAddValue);
    }

    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void GameStartEvent(GEvent_LoadGame_End _loadEnd)
    {
        // In the Open state, level prep data is reset and the return data nulled before the stage
        // switch, so the next preparation entry merges nothing unless a new run sets
        // mGameReturnData again.
        if (_loadEnd.mState == (int)eGameActiveState.Open)
        {
            mGlobalData.mLevelPreData.Reset();
            mGlobalData.mGameReturnData = null;
            mPrePareMgr.StartGameAndPrepare();
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
            mGlobalData.mSoundMgr.DeleteBGM();
        }else if (_loadEnd.mState== (int)eGameActiveState.HideSmoke)
        {
            // The HideSmoke state only notifies PrePareMgr and keeps the current stage.
            mPrePareMgr.SmokeEndEvent();
        }
    }

    //这里是不让游戏开始
    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void PrepareUINoMoreGold(Event_PrepareUI_NoMoreGold _glod)
    {
        mPrePareMgr.StartShake();
    }



    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void GameUIStartClickEvent(Event_PerPare_GameStart _GameStart)
    {
        // The smoke only starts from the Close state, so repeated start clicks while it is already
        // running do nothing.
        if (mGlobalData.mLoadSmoke.state == (int)eGameActiveState.Close)
        {
            mGlobalData.mLoadSmoke.Start();
        }
    }

    [EventMethod((System.Int32)eGameEentGroup.Base)]
    protected void GameAreaOpenEvent(Event_Game_OpenArea _openarea)
    {
        mPrePareMgr.OpenArea();
    }

    

    //------------------

    protected void StartToManagerReturnData()
    {
        // Null means there is no finished run to merge, and the method changes and saves nothing.
        GameRunData gameData = mGlobalData.mGameReturnData;
        if (gameData != null)
        {
            //修改初始化的值

            mGlobalData.SetInitialSkillValue();

            //当前阳光值
            if (mGlobalData.mGameControlData.mSunBadge >= mGlobalData.mGameControlData.mMaxSunBadge)
            {

            }
            else
            {
               // The run's sun badges are added only when the current value is below the maximum,
               // and the sum is not clamped: current 90, max 100 and run 30 give 120.
               mGlobalData.mGameControlData.mSunBadge  += gameData.mSunBadge;
            }

            //修改游戏内部通过及其分数
            GameStatisticsData mTempTatis = mGlobalData.mGameSaveData.mStatistics;

            //通过的关卡数
            mTempTatis.mThroughLevel = AddLimiteReturn(mTempTatis.mThroughLevel,gameData.mLevelCreateData.Count);
            //阳光
            mTempTatis.mSunBadge = AddLimiteReturn(mTempTatis.mSunBadge,gameData.mSunBadge);
            //水晶
            mTempTatis.mCrystal = AddLimiteReturn(mTempTatis.mCrystal, gameData.mCrystal);
            //水晶箱
            mTempTatis.mCrystalBox = AddLimiteReturn(mTempTatis.mCrystalBox, gameData.mCrystalBox);
            //特殊奖励

            mTempTatis.mSpcialReward = AddLimiteReturn(mTempTatis.mSpcialReward, gameData.mSpcialReward);
            //符文石
            mTempTatis.mRuneStone = AddLimiteReturn(mTempTatis.mRuneStone, gameData.mRuneStone);
            // Counters accumulate through AddLimiteReturn: a stored 10 kills plus 5 from the run
            // gives 15, capped at 999999999.
            mTempTatis.mKillEmenyAmout = AddLimiteReturn(mTempTatis.mKillEmenyAmout, gameData.mKillEmenyAmout);
            mTempTatis.mChallengeAmout = AddLimiteReturn(mTempTatis.mChallengeAmout, gameData.mChallengeAmout);
            mTempTatis.mAntiqueAmout = AddLimiteReturn(mTempTatis.mAntiqueAmout, gameData.mAntiqueAmout);


            mTempTatis.mClampEnemy = AddLimiteReturn(mTempTatis.mClampEnemy,gameData.mClampEnemy);
            mTempTatis.mKillEliteEnemy = AddLimiteReturn(mTempTatis.mKillEliteEnemy, gameData.mKillEliteEnemy);
            mTempTatis.mGetItem = AddLimiteReturn(mTempTatis.mGetItem, gameData.mGetItem);

            mTempTatis.mBuySkills = AddLimiteReturn(mTempTatis.mBuySkills, gameData.mBuySkills);
            mTempTatis.mUsedSkills = AddLimiteReturn(mTempTatis.mUsedSkills, gameData.mUsedSkills);

            // Bonuses keep the best value seen rather than a sum: stored 300 and run 250 keep 300.
            mTempTatis.mBonuses = MaxLimiteReturn(mTempTatis.mBonuses,(double)gameData.mBonuses);

            // The best crystal score across runs, capped like the other statistics.
            mTempTatis.mMaxCrystalSocre = (int)MaxLimiteReturn(mTempTatis.mMaxCrystalSocre, gameData.mCrystalScore);

            //检查所有任务
            mGlobalData.mMissionSystemMgr.CheckAllMissionForUnLockMission();

            // Mission checks run after the statistics are updated, so they see the new totals, and
            // SaveData comes last so the saved data includes them.
            mGlobalData.mMissionSystemMgr.SettingMainMissionCheck();

            //保存
            mGlobalData.SaveData();
           
        }
    }



    /// <summary>
    /// Adds and caps at 999999999: 999999990 plus 20 returns 999999999.
    /// </summary>
    public int AddLimiteReturn(int _baseNumber,int _addNumber)
    {
        int numValue = _baseNumber + _addNumber;
        if (numValue > 999999999)
        {
            numValue = 999999999;
        }
       return numValue;
    }

    /// <summary>
    /// Returns the larger value, capped at 999999999: inputs 5 and 7 give 7.
    /// </summary>
    public int MaxLimiteReturn(int _num1,int _num2)
    {
        int maxValue = Mathf.Max(_num1, _num2);
        if (maxValue > 999999999)
        {
            maxValue = 999999999;
        }
        return maxValue;
    }

    public double MaxLimiteReturn(double _num1, double _num2)
    {
        double maxValue = Mathf.Max((float)_num1, (float)_num2);
        if (maxValue > 999999999d)
        {
            maxValue = 999999999d;
        }
        return maxValue;
    }

    //---------------------------
    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        // Listening is registered both locally and globally; Destory removes both registrations.
        EventInterface.RegistEventListener(this);
        EventInterface.RegistEventListenerGlobal(this);
        mPrePareMgr = new PrePareMgr();
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
       
    }
    public override void Start()
    {
        base.Start();
        // The previous run's data is merged before StartToInit, so the merged values are in place
        // before PrePareMgr.Init runs.
        StartToManagerReturnData();
        TimeInterface.AddFrame(Update);
        StartToInit();
    }
    public override void Destory()
    {
        base.Destory();
        mPrePareMgr.Destory();
        mPrePareMgr = null;

        EventInterface.UnRegistEventListener(this);
        EventInterface.UnRegistEventListenerGlobal(this);
    }

}
