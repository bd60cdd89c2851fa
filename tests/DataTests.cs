using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameWorld
{
    public DataTests()
    {
        //配置表只由Logo阶段读入
        ConfigMgr.instance = new ConfigMgr();
    }

    static MissionSystemMgr Missions
    {
        get { return Global.mMissionSystemMgr; }
    }

    static List<int> Ids(List<MissionTray> _trays)
    {
        return _trays.ConvertAll(_t => _t.mConfig.id);
    }

    //一局游戏:GLP_GeneralHandler在本阶段的事件总线上收集数据
    static GLP_GeneralHandler StartRun()
    {
        GLP_GeneralHandler run = new GLP_GeneralHandler();
        run.Initialize();
        run.Start();
        return run;
    }

    static void TakeItems(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            EventInterface.BroadCastEvent(new Event_Item_TakeItem() { mItemType = ItemSubType.Enenger });
        }
    }

    //结算界面对一个任务的检查
    static bool Settle(GameRunData _run, int _id)
    {
        MissionTray tray = Missions.GetMissionByID(_id);
        if (!MissionFactory.HandlMissionComplete(_run, tray))
        {
            return false;
        }
        tray.GoToNextCondition();
        return tray.GetMissionReward();
    }

    [Fact]
    public void FreshStoreGivesDefaultsAndSecondStartSeesTheSave()
    {
        StartGame();
        Assert.Equal(1, Global.mGameSaveData.mNewestScene);
        Assert.Equal(0, Global.mGameControlData.mSunBadge);
        Assert.Equal(1, Global.mIsSoundOn);
        Assert.Equal(ConfigMgr.instance.mMission.mDataList.Count, Global.mGameSaveData.mCompleteTreasureMission.Count);
        Assert.Equal(new List<int>() { 11011, 11012 }, Ids(Missions.mUnCompleteMission));

        Global.mGameControlData.mSunBadge = 777;
        Global.SetSoundSwitch(0);
        Global.OpenAeraFormBuy(1);
        Missions.GetMissionByID(11011).TestForceCompelete();
        Global.SaveData();
        PlayerPrefs.Save();

        EngineLoop.Reset();
        PlayerPrefs.Reload();
        StartGame();
        Assert.Equal(777, Global.mGameControlData.mSunBadge);
        Assert.Equal(0, Global.mIsSoundOn);
        Assert.Equal(1, Global.mGameSaveData.mIsBuySecne2);
        Assert.Equal(-1, Missions.GetMissionByID(11011).mMissionState);
        Assert.Equal(new List<int>() { 11012 }, Ids(Missions.mUnCompleteMission));
    }

    [Fact]
    public void ConfigTablesLoadAtStartAndLookupGivesTheRow()
    {
        StartGame();
        Config_Mission mission = ConfigMgr.instance.GetConfig<Config_Mission>(eConfigType.Mission, 20213);
        Assert.Equal(new int[] { 2000001, 2000000 }, mission.unlock);
        Assert.Equal(20212, mission.unmisson);
        Assert.Equal(1, ConfigMgr.instance.GetConfig<Config_Condition>(eConfigType.Condition, (int)eConditionConfig.KillEmenyTotal).is_addup);
        Assert.Equal(1.3f, ConfigMgr.instance.GetConfig<Config_Difficulty>(eConfigType.Difficulty, 3).start_bounes);
        Assert.Null(ConfigMgr.instance.GetConfig<Config_Skill>(eConfigType.Skill, 9999));
        //默认拥有的护盾技能取技能表的值
        Assert.Equal(1f, Global.GetSkillValue1(eSkillConfig.Shield));
    }

    [Fact]
    public void MissionConditionCompletesOnRunEventsAndMainLineRolls()
    {
        StartGame();
        GLP_GeneralHandler run = StartRun();
        TakeItems(2);
        EventInterface.BroadCastEvent(new Event_Game_LevelEnd() { mEndCreateData = new LevelLogicData() { mLevelSectionType = eLevelSectionType.FreeMode } });
        Assert.False(Settle(run.mGameRunData, 11012));
        TakeItems(1);
        Assert.True(Settle(run.mGameRunData, 11012));
        Assert.True(Settle(run.mGameRunData, 11011));
        Assert.Equal(-1, Missions.GetMissionByID(11012).mMissionState);

        Missions.CheckAllMissionForUnLockMission();
        Missions.SettingMainMissionCheck();
        Assert.Equal(new List<int>() { 11021, 11022 }, Ids(Missions.mUnCompleteMission));
        Assert.Equal(2, Missions.mNewestGroup);
    }

    [Fact]
    public void SwitchingLanguageChangesStrings()
    {
        StartGame();
        Assert.Equal("Already reach the top of  difficulty", StringTables.GetString(eStringType.Difficult));
        Assert.Equal("Trial 1-1-2", Missions.GetMissionByID(11012).GetName());
        Global.mManualData.mForceLanguage = eLanguageStr.Chinese;
        Global.InitLanguage();
        Assert.Equal("难度已经上升到最大值", StringTables.GetString(eStringType.Difficult));
        Assert.Equal("试炼 1-1-2", Missions.GetMissionByID(11012).GetName());
    }

    [Fact]
    public void AccumulatedConditionAddsUpAcrossRunsPerRunDoesNot()
    {
        StartGame();
        for (int r = 0; r < 2; r++)
        {
            GLP_GeneralHandler run = StartRun();
            TakeItems(60);
            Assert.Equal(r == 1, Settle(run.mGameRunData, 20012));
            run.Destory();
            run = StartRun();
            TakeItems(2);
            Assert.False(Settle(run.mGameRunData, 11012));
            run.Destory();
            if (r == 0)
            {
                Assert.Equal("Kill ^cf00f60/100^cffff enemies in total", Missions.GetMissionByID(20012).GetCurrentExplain());
                Assert.Equal("Kill ^cf00f3^cffff enemies in one game", Missions.GetMissionByID(11012).GetCurrentExplain());
                Global.SaveData();
                Assert.Equal(60, Global.mGameSaveData.mCompleteTreasureMission.Find(_m => _m.mID == 20012).mValue);
            }
        }
        Assert.Equal(-1, Missions.GetMissionByID(20012).mMissionState);
        Assert.Equal(100, Missions.GetMissionByID(20012).mSaveValue);
        Assert.Equal(0, Missions.GetMissionByID(11012).mSaveValue);
    }

    [Fact]
    public void TreasureMissionsUnlockInOrder()
    {
        StartGame();
        MissionTray first = Missions.GetMissionByID(20212);
        MissionTray second = Missions.GetMissionByID(20213);
        Assert.Equal("Buy the Skill ^cf00fShield Up^cffff", second.GetCurrentExplain());
        Missions.CheckAllMissionForUnLockMission();
        Assert.Equal(0, second.mMissionState);
        //宝箱页面:付款后完成前置任务,再检查解锁
        first.GoToNextCondition();
        Assert.True(first.GetMissionReward());
        Missions.CheckAllMissionForUnLockMission();
        Assert.Equal(1, second.mMissionState);
        Assert.Equal(2000000, second.mCurrectCondition.id);

        //区域任务:买下对应区域才走到下一个条件
        MissionTray area2 = Missions.GetMissionByID(20092);
        MissionTray area3 = Missions.GetMissionByID(20152);
        Global.OpenAeraFormBuy(1);
        Assert.Equal(new int[] { 1, 0 }, new int[] { area2.mMissionState, area3.mMissionState });
        Global.OpenAeraFormBuy(2);
        Assert.Equal(new int[] { 1, 1 }, new int[] { area2.mMissionState, area3.mMissionState });
    }

    [Fact]
    public void MainLineStopsAtUnboughtArea()
    {
        //已到1-8的旧存档(没有统计数据,由LoadCheck补上)
        PlayerPrefs.SetString("Save", "{\"mNewestScene\":1,\"mNewestGroup\":8,\"mCompleteTreasureMission\":[],\"mSkills\":[]}");
        StartGame();
        Assert.Equal(new List<int>() { 11081, 11082, 11083 }, Ids(Missions.mUnCompleteMission));
        Assert.NotNull(Global.mGameSaveData.mStatistics);
        foreach (int id in new int[] { 11081, 11082, 11083 })
        {
            Missions.GetMissionByID(id).TestForceCompelete();
        }
        Missions.SettingMainMissionCheck();
        Assert.Empty(Missions.mUnCompleteMission);
        Assert.Equal(1, Missions.GetTheNewestLevel());
        Global.OpenAeraFormBuy(1);
        Assert.Equal(new List<int>() { 12011, 12012 }, Ids(Missions.mUnCompleteMission));
        Assert.Equal(2, Missions.GetTheNewestLevel());
    }

    //损坏的存档，也没有技能列表
    [Fact]
    public void DamagedSaveLoadsToSafeState()
    {
        PlayerPrefs.SetString("Save", "{\"mNewestScene\":7,\"mNewestGroup\":2,\"mIsBuySecne2\":1,\"mCompleteTreasureMission\":[{\"mID\":99999,\"mState\":-1},{\"mID\":20012,\"mState\":5,\"mValue\":40}]}");
        Assert.Equal(new List<string>() { "Logo", "Start" }, StartGame());
        Assert.Empty(Global.mGameSaveData.mSkills);
        Assert.Equal(2, Global.mGameControlData.mMaxDifficulty);
        Assert.Equal(-1, Missions.mNewestScene);
        Assert.Empty(Missions.mUnCompleteMission);
        Assert.Equal(2, Missions.GetTheNewestLevel());
        MissionTray tray = Missions.GetMissionByID(20012);
        Assert.Equal(0, tray.mMissionState);
        Assert.Equal(40, tray.mSaveValue);
        Assert.Equal((int)eConditionConfig.KillEmenyTotal, tray.mCurrectCondition.id);
    }

    [Fact]
    public void LanguageSwitchShowsCurrentLabelOrEnglish()
    {
        StartGame();
        Global.mLanguage = eLanguageStr.Chinese;
        GameObject both = new GameObject("TextSwitch");
        GameObject onlyEnglish = new GameObject("TextSwitch");
        GameObject[] labels = new GameObject[3];
        labels[0] = Child(both, "Ch");
        labels[0].AddComponent<LanguageButton>().mLageuage = eLanguageStr.Chinese;
        labels[1] = Child(both, "En");
        labels[1].AddComponent<LanguageButton>().mLageuage = eLanguageStr.English;
        labels[2] = Child(onlyEnglish, "En");
        labels[2].AddComponent<LanguageButton>().mLageuage = eLanguageStr.English;
        labels[2].SetActive(false);
        both.AddComponent<LanguageSwitch>();
        onlyEnglish.AddComponent<LanguageSwitch>();
        Step(1);
        Assert.Equal(new bool[] { true, false, true }, System.Array.ConvertAll(labels, _l => _l.activeSelf));
        Assert.Same(labels[2], onlyEnglish.GetComponent<LanguageSwitch>().GetActiveObj());
    }
}
