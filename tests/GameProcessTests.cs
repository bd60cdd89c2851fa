using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using PigeonCoopToolkit.Effects.Trails;

public class GameProcessTests : GameWorld
{
    //关卡段落根：FixedLayer/Other与ConfigLayer
    static GameObject Section(GameObject _root, float _width)
    {
        _root.AddComponent<SectionRootStamp>().mWidth = _width;
        Child(Child(_root, "FixedLayer"), "Other");
        Child(_root, "ConfigLayer");
        return _root;
    }

    //按路径找或建子节点，如"NumberRoot/UIGlodCoinEffect"
    static GameObject Node(GameObject _root, string _path)
    {
        foreach (string name in _path.Split('/'))
        {
            Transform found = null;
            foreach (Transform child in _root.transform)
            {
                if (child.name == name) found = child;
            }
            _root = found != null ? found.gameObject : Child(_root, name);
        }
        return _root;
    }

    static GameObject Nodes(GameObject _root, params string[] _paths)
    {
        foreach (string path in _paths) Node(_root, path);
        return _root;
    }

    static T Add<T>(GameObject _root, string _path) where T : Component
    {
        return Node(_root, _path).AddComponent<T>();
    }

    //界面按钮：各自的位置和点击范围
    static tk2dUIItem Button(GameObject _root, string _path)
    {
        tk2dUIItem item = Add<tk2dUIItem>(_root, _path);
        item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
        item.transform.localPosition = new Vector3(-600 + 100 * ++sButtons, 300, 0);
        return item;
    }
    static int sButtons;

    static void Texts(GameObject _root, params string[] _paths)
    {
        foreach (string path in _paths) Add<tk2dTextMesh>(_root, path);
    }

    //UI/GameUIRes：游戏操作、主界面、结算、BOSS界面
    static GameUIStamp GameUI()
    {
        sButtons = 0;
        GameUIStamp ui = Prefab(ResNameTable.UI_Prefab_GameUIRes).AddComponent<GameUIStamp>();
        GameObject op = ui.mOPerator = Nodes(Prefab("Test/UI_Game_OP"), "LD", "Slide/Slider_btn", "Slide/LimitPos");
        foreach (string btn in new string[] { "UpBtn", "DownBtn" })
        {
            MyVirtualButton button = Add<MyVirtualButton>(op, btn);
            button.mCollider = button.gameObject.AddComponent<BoxCollider2D>();
            button.mUpRoot = Node(button.gameObject, "Up");
            button.mDownRoot = Node(button.gameObject, "Down");
        }

        GameObject main = ui.mMainUI = Nodes(Prefab("Test/UI_Game_MainUI"), "HeartTemp/Heart", "UI_Pause", "UI_Heart_dead", "UI_crystal", "UI_Antique", "UI_RedAlarm",
            "ChallengeRoot/EffectRoot/UI_tiaozhan_start", "ChallengeRoot/EffectRoot/UI_tiaozhan_susseed", "ChallengeRoot/EffectRoot/UI_tiaozhan_fail");
        Nodes(Add<tk2dUIProgressBar>(main, "Energy_ProgressBar").gameObject, "MaxMP_Back", "MaxAhcorPoint", "FixRoot");
        Texts(main, "ScoreText", "AntiqueText");
        Button(main, "PauseBtn");
        Button(main, "UI_Pause/BtnBack");
        Button(main, "UI_Pause/BtnContinue");
        Add<tk2dSprite>(main, "SkillGroup/IconShowTemp");
        Add<Animation>(main, "ChallengeRoot/challenge").gameObject.AddComponent<AnimationEventCall>();
        Add<MeshRenderer>(main, "ChallengeRoot/TimeRing");
        Add<tk2dSprite>(main, "ChallengeRoot/IconRoot");

        GameObject end = ui.mLevelend = Nodes(Prefab("Test/UI_Game_ResultEnd"), "NumberRoot/UIGlodCoinEffect", "NumberRoot/UI_LevelEnd_goldcoin", "IconCrystalSpr", "IconSunSpr",
            "SkillUIRoot/SkillUI/SelectRoot", "SkillUIRoot/SkillUI/UI_EftBuy", "AntiqueUIRoot/Laser", "AntiqueUIRoot/AntiqueGroup/UI_Antique_Boom",
            "ResueltUIRoot/MissionUI/SkullTray", "ResueltUIRoot/MissionUI/RedFace", "ResueltUIRoot/MissionUI/renwu_Complete", "ResueltUIRoot/MissionUI/renwu_red_Change",
            "ResueltUIRoot/MissionUI/renwu_blue_Change", "ResueltUIRoot/MissionUI/renwu_blue_Out", "ResueltUIRoot/MissionUI/renwu_red_Out", "ResueltUIRoot/MissionUI/renwu_Eye",
            "PreorderRoot/NormalTextRoot", "PreorderRoot/BossSwitch", "PreorderRoot/EffectBOSS", "PreorderRoot/StartSwitch", "PreorderRoot/GuideSwitch",
            "TextShowRevive", "TextShowCongratulation", "TextShowFinish", "TextShowEnd");
        foreach (string text in new string[] { "SkillUIRoot/TextSwitch", "ResueltUIRoot/MissionUI/TextSwitch" })
        {
            Add<LanguageSwitch>(end, text);
            Add<LanguageButton>(end, text + "/English").mLageuage = eLanguageStr.English;
            Texts(end, text + "/English/ExpText", text + "/English/NameText");
        }
        Add<tk2dUIItem>(end, "SkillUIRoot/SkillUI");
        Add<tk2dSprite>(end, "SkillUIRoot/SkillUI/IconShow");
        Add<tk2dSprite>(end, "ResueltUIRoot/MissionUI/IconShow");
        Texts(end, "SkillUIRoot/SkillUI/Text_gold", "SkillUIRoot/SkillUI/Text_amount", "ResueltUIRoot/MissionUI/DifText", "PreorderRoot/LoopText", "PreorderRoot/LevelText",
            "PreorderRoot/DifText", "PreorderRoot/BounesText", "NumberRoot/GoldText", "NumberRoot/SunText", "NumberRoot/HeartText", "NumberRoot/BounesText");
        foreach (string btn in new string[] { "SkillUIRoot/GoToNextBtn", "ResueltUIRoot/EndBtn", "ResueltUIRoot/NextBtn", "ResueltUIRoot/GuideBtn" })
        {
            Button(end, btn);
        }
        Add<tk2dSprite>(end, "SkillUIRoot/SkillIconGroup/IconShowTemp");
        Add<tk2dSprite>(end, "AntiqueUIRoot/AntiqueGroup/AntiqueTray/Sprite");
        Add<Animation>(end, "Mid").gameObject.AddComponent<AnimationEventCall>();
        Add<Animation>(end, "UI_BlackBack");

        Add<tk2dUIProgressBar>(ui.mBossUI = Prefab("Test/UI_Game_Boss"), "Energy_ProgressBar");
        return ui;
    }

    //跑关阶段需要的预制体与段落场景(在CommonPrefabs之后、启动之前调用)
    public static void GameRunPrefabs()
    {
        //工程的层碰撞表：两个主角互不碰撞，也不碰界面
        int player = LayerMask.NameToLayer("Player"), ui = LayerMask.NameToLayer("UI");
        Physics2D.IgnoreLayerCollision(player, player);
        Physics2D.IgnoreLayerCollision(player, ui);
        GameUIStamp gameUI = GameUI();
        foreach (GameObject part in new GameObject[] { gameUI.mOPerator, gameUI.mMainUI, gameUI.mLevelend, gameUI.mBossUI }) part.SetGameObjectLayer(ui);
        GameObject guide = Prefab(ResNameTable.UI_Prefab_UI_Guide);
        Button(guide, "BackBtn");
        Add<Animation>(guide, "Mid");
        for (int i = 1; i <= 5; i++) Nodes(guide, "Mid/LeftRoot/Guide" + i, "Mid/RightRoot/Guide" + i);

        mCommonStuffStamp stuff = Prefab(ResNameTable.Stuff_Prefab_CommonStuff).GetComponent<mCommonStuffStamp>();
        stuff.mCommonSection = Section(Prefab("Test/CommonSection"), 0);
        stuff.mCloud = Nodes(Prefab("Test/Cloud"), "Eft_CloudMove", "Eft_CloudStay", "guoguan_L1", "guoguan_L2", "guoguan_L3");
        GameObject box = stuff.mEndBox = Nodes(Prefab("Test/EndBox"), "LetterRoot", "Eft_Trail", "Eft_open");
        SStamp_Item item = box.AddComponent<SStamp_Item>();
        item.mBaseType = eEditorSpriteType.Item;
        item.mSubType = ItemSubType.EndBox;
        item.mConfigPrefabe = Prefab("Test/EndBoxConfig");
        item.mConfigPrefabe.AddComponent<ActionStamp>();
        Add<LanguageSwitch>(box, "LetterSwitch");
        Add<LanguageButton>(box, "LetterSwitch/English").mLageuage = eLanguageStr.English;
        Nodes(box, "LetterSwitch/English/LetterC", "LetterSwitch/English/LetterB", "LetterSwitch/English/LetterA", "LetterSwitch/English/LetterS");
        Add<Animation>(box, "Model");

        GameObject fly = stuff.mFlyItem;
        UI_FlyItem flyItem = fly.AddComponent<UI_FlyItem>();
        flyItem.mAnimation = fly.AddComponent<Animation>();
        flyItem.mCrystalRoot = Node(fly, "Crystal");
        flyItem.mCrystalText = Add<tk2dTextMesh>(fly, "Crystal/Text");
        flyItem.mAntiqueRoot = Node(fly, "Antique");
        flyItem.mAntique = Add<tk2dSprite>(fly, "Antique/Icon");
        flyItem.mSunBadgeRoot = Node(fly, "SunBadge");
        flyItem.mSunBadgeText = Add<tk2dTextMesh>(fly, "SunBadge/Text");
        flyItem.mEftCrystalOut = flyItem.mEftCoinOut = flyItem.mEftAntiqueOut = Node(fly, "EftOut");
        flyItem.mEftAntiqueGone = flyItem.mEftCoinGone = flyItem.mEftCrystalGone = Node(fly, "EftGone");

        List<EffectStamp> effects = new List<EffectStamp>();
        foreach (eEffectType type in Enum.GetValues(typeof(eEffectType)))
        {
            EffectStamp effect = Prefab("Test/Effect_" + type).AddComponent<EffectStamp>();
            effect.mEffectType = type;
            effects.Add(effect);
        }
        Prefab(ResNameTable.Effect_Prefab_EftCommon).GetComponent<EffectMapStamp>().mEffect = effects.ToArray();
        effects[(int)eEffectType.Pair_Trail].gameObject.AddComponent<Trail>();
        Nodes(effects[(int)eEffectType.EnergyBall].gameObject, "eft_Defult", "eft_GetEn", "eft_breakOut");

        foreach (string role in new string[] { ResNameTable.Role_Prefab_MainRoleM, ResNameTable.Role_Prefab_MainRoleW })
        {
            GameObject body = Nodes(Prefab(role), "TraiPos", "midPos");
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<CircleCollider2D>().radius = 40;
            body.layer = player;
            Add<SkinnedMeshRenderer>(body, "Model").gameObject.AddComponent<Animation>();
        }
        GameObject pair = Nodes(Prefab(ResNameTable.Role_Prefab_PlayerPair), "RotateDir/RotateSelf/ManPos", "RotateDir/RotateSelf/WommanPos", "sprintpos", "EnergyPos", "MainRole_EnergyCyc/AlarmLayer");
        Add<MeshRenderer>(pair, "MainRole_EnergyCyc/RunRing");
        foreach (eAnimationData curve in Enum.GetValues(typeof(eAnimationData)))
        {
            Node(Add<Animation>(Prefab(ResNameTable.Animation_Prefab_SampleData), curve.ToString()).gameObject, "Node");
        }

        foreach (string map in new string[] { ResNameTable.Map_Prefab_Section_Lv1, ResNameTable.Map_Prefab_Section_Lv2, ResNameTable.Map_Prefab_Section_Lv3, ResNameTable.Map_Prefab_Section_Guide })
        {
            SectionResStamp res = Prefab(map).AddComponent<SectionResStamp>();
            res.mGound = Prefab(map + "_Ground");
            res.mFarObjList = new GameObject[] { Section(Prefab(map + "_Far"), 1000), Section(Prefab(map + "_FarFar"), 1000) };
            res.mFlyEffects = Prefab(map + "_FlyEffects");
            Stamp_BulletDataAll side = (res.mSideAtker = Prefab(map + "_SideAtker")).AddComponent<Stamp_BulletDataAll>();
            side.mLowGroups = side.mMidGroups = side.mHeightGroups = new SBS_BulletGroup[0];
            res.mSectionList = new GameObject[5];
            for (int i = 0; i < 5; i++) res.mSectionList[i] = Section(Prefab(map + "_Section" + i), 2000);
        }
        ResNameTable.FillName();
        foreach (List<string> list in new List<string>[] { ResNameTable.mS_Guide, ResNameTable.mS_NormalL1, ResNameTable.mS_NormalL2, ResNameTable.mS_NormalL3,
            ResNameTable.mS_FlyL1, ResNameTable.mS_FlyL2, ResNameTable.mS_FlyL3, ResNameTable.mS_BossL1, ResNameTable.mS_BossL2, ResNameTable.mS_BossL3 })
        {
            foreach (string name in list)
            {
                if (SceneManager.GetSceneByName(name).IsValid()) continue;
                SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
                SceneManager.MoveGameObjectToScene(Section(new GameObject(name), 2000), SceneManager.GetSceneByName(name));
            }
        }
    }

    //记录跑关中的事件
    public class Recorder
    {
        public List<string> mEvents = new List<string>();
        [EventMethod(0)] void On(Event_Game_LevelStart _e) { mEvents.Add("LevelStart"); }
        [EventMethod(0)] void On(Event_Game_LevelEnd _e) { mEvents.Add("LevelEnd"); }
        [EventMethod(0)] void On(Event_Game_StartToReset _e) { mEvents.Add("Reset " + _e.mIsClearSocre); }
        [EventMethod(0)] void On(Event_Game_ChallengeStart _e) { mEvents.Add("ChallengeStart"); }
        [EventMethod(0)] void On(Event_Game_ChallengeEnd _e) { mEvents.Add("ChallengeEnd " + _e.mChallenge.ResultState); }
        [EventMethod(0)] void On(Event_UI_ResultEndFinish _e) { mEvents.Add("UI " + _e.mEndState); }
        public List<float> mRunCrystal = new List<float>();
        [EventMethod(0)] void On(Event_Game_ValueChange _e) { if (_e.mChangeType == eChangeValueType.RunCrystal) mRunCrystal.Add(_e.mValue); }
        [EventMethod(0)] void On(Event_UI_GuideEnd _e) { mEvents.Add("GuidePageEnd"); }
        [EventMethod(0)] void On(Event_Game_SectionEnd _e) { mEvents.Add("SectionEnd"); }
        [EventMethod(0)] void On(Event_PairState_DeadFront _e) { mEvents.Add("Dead"); }
        [EventMethod(0)] void On(GEvent_LoadGame_End _e) { mEvents.Add("Smoke " + _e.mState); }
        [EventMethod(0)] void On(Event_Stage_Switch _e) { mEvents.Add("Stage " + _e.mNextStage); }
    }

    public static MHGame Game { get { return ToolInterface.GetMoudleHandler<MHGame>(); } }

    //界面动画片段播到事件帧：每个新播放的片段回调一次
    public static void Play(float _seconds)
    {
        PlayUntil(() => false, _seconds);
    }

    //播放直到条件成立(最多_seconds秒)
    public static bool PlayUntil(Func<bool> _done, float _seconds = 60)
    {
        for (int i = 0; i < _seconds * 60 && !_done(); i++)
        {
            Step(1);
            foreach (AnimationEventCall call in Global.mUICamera.GetComponentsInChildren<AnimationEventCall>())
            {
                AnimationState clip = call.mPlayName == null ? null : call.mAnimation[call.mPlayName];
                if (clip != null && clip.enabled && clip.time != float.NegativeInfinity)
                {
                    clip.time = float.NegativeInfinity;
                    call.OnAnimationEvent("end");
                }
            }
        }
        return _done();
    }

    public static void ClipEvent()
    {
        Play(1f / 60);
    }

    //用输入点击界面按钮
    public static void Click(tk2dUIItem _item)
    {
        Vector3 screen = Global.mUICamera.ScreenCamera.WorldToScreenPoint(_item.transform.position);
        Input.SetMouse(screen, true);
        Step(1);
        Input.SetMouse(screen, false);
        Step(1);
    }

    static UIEntity UI(eUIType _type)
    {
        return ToolInterface.GetMoudleHandler<MHUIMgr>().GetUI(_type);
    }

    //启动游戏并进入跑关阶段，关卡开始(Event_Game_LevelStart)后返回
    //_prefabs：各区域补充的预制体数据；_beforeRun：切到跑关前(关卡预设数据已重置)
    public static Recorder RunGame(bool _guide = false, Action _prefabs = null, Action _beforeRun = null)
    {
        CommonPrefabs();
        GameRunPrefabs();
        if (_prefabs != null) _prefabs();
        LaunchScene.Create();
        Step(60 * 7);
        Recorder rec = new Recorder();
        EventInterface.RegistEventListenerGlobal(rec);
        //开始按钮：黑烟遮住屏幕后进入跑关
        Global.mLoadSmoke.Start();
        if (!_guide)
        {
            Global.mGameSaveData.mGuide = 1;
            Global.mLevelPreData.Reset();
            if (_beforeRun != null) _beforeRun();
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
        }
        for (int i = 0; i < 60 * 3 && Game == null; i++) Step(1);
        EventInterface.RegistEventListener(rec);
        Play(5);
        return rec;
    }

    static GLP_GeneralHandler General { get { return Game.mGLP_General; } }
    static SpritePair Pair { get { return ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer; } }
    static LevelDataMgr Levels { get { return ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.mLevelDataMgr; } }

    static tk2dUIItem ResultButton(string _name)
    {
        return UI(eUIType.Game_Result).mRoot.FindScriptInChild<tk2dUIItem>(_name);
    }

    //主角死亡：结算界面出现，给出复活(继续)按钮
    static void DieToResult()
    {
        Pair.StuckToDead();
        Assert.True(PlayUntil(() => ResultButton("NextBtn").gameObject.activeInHierarchy, 10));
    }

    [Fact]
    public void LevelStartsWhenTheSmokeLifts()
    {
        Recorder rec = RunGame(false, null, () => { Global.mLevelPreData.mADDHp = 1; Global.mLevelPreData.mADDMp = 0.5f; });

        Assert.Equal(new List<string>() { "Stage GameRun", "Smoke -1", "UI Preorder", "Reset True", "LevelStart" }, rec.mEvents);
        Assert.Null(Game.mGLP_Guide);
        Assert.Equal(eGameProcessState.Gaming, Game.mGLP_GameProcess.mRunState);
        Assert.Equal(4, Pair.mPairData.mMaxLife);
        Assert.Equal(4, Pair.mPairData.mLeftLife);
        Assert.Equal(150f, Pair.mPairData.mEnergyMax);
        Assert.False(Pair.mIsDead);
        Assert.Equal(MHCameraMove.s_MoveMode_PlayerMove, ToolInterface.GetMoudleHandler<MHCameraMove>().mRunMode);
        Assert.Same(Levels.RunCreateData, ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.mCurrectCreateData);
    }

    [Fact]
    public void DeathOffersReviveAndReviveGoesOn()
    {
        Recorder rec = RunGame();
        General.GainCrystal(30);
        rec.mEvents.Clear();

        DieToResult();
        Assert.True(Pair.mIsDead);
        Assert.True(ResultButton("EndBtn").gameObject.activeInHierarchy);
        Assert.Equal(new List<string>() { "Dead", "UI EndText" }, rec.mEvents);

        Click(ResultButton("NextBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        Assert.Equal(new List<string>() { "Dead", "UI EndText", "UI EndText", "UI Preorder", "Reset False", "LevelStart" }, rec.mEvents);
        Assert.False(Pair.mIsDead);
        Assert.Equal(Pair.mPairData.mMaxLife, Pair.mPairData.mLeftLife);
        Assert.Equal(30, General.mRunCrystalScore);
        Play(5);
        Assert.False(Pair.mIsDead);
    }

    [Fact]
    public void EndingAtTheResultLeavesForPrepare()
    {
        Recorder rec = RunGame();
        DieToResult();
        rec.mEvents.Clear();

        Click(ResultButton("EndBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("Stage Prepare"), 10));
        Assert.Equal(new List<string>() { "Smoke 1", "Stage Prepare" }, rec.mEvents);
        Assert.Equal(0, Global.mLevelPreData.mIsReviveReturn);
    }

    [Fact]
    public void ReviveItemRevivesWithoutTheResult()
    {
        Recorder rec = RunGame(false, null, () => Global.mLevelPreData.mRevives = 1);
        rec.mEvents.Clear();

        Pair.StuckToDead();
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        Assert.Equal(new List<string>() { "Dead", "UI EndText", "UI Preorder", "Reset False", "LevelStart" }, rec.mEvents);
        Assert.Equal(0, Global.mLevelPreData.mRevives);
        Assert.False(Pair.mIsDead);
    }

    [Fact]
    public void LevelEndRunsTheResultIntoTheNextLevel()
    {
        Recorder rec = RunGame();
        LevelLogicData first = Levels.RunCreateData;
        rec.mEvents.Clear();

        Assert.True(PlayUntil(() => ResultButton("GoToNextBtn").gameObject.activeInHierarchy, 40));
        Assert.Equal(first.mLevelResName.Count, rec.mEvents.RemoveAll(e => e == "SectionEnd"));
        Assert.Equal(new List<string>() { "LevelEnd", "UI EndText", "UI Antique" }, rec.mEvents);
        Assert.Same(first, General.mGameRunData.mLevelCreateData[0]);
        Assert.Equal(first.mLevelResName.Count, first.mStatisticsData.mSectionNumber);
        Assert.Equal(1.05f, General.mGameRunData.mBonuses, 3);
        Assert.Empty(General.mAntiqueList);

        Click(ResultButton("GoToNextBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        Assert.Equal(new List<string>() { "LevelEnd", "UI EndText", "UI Antique", "UI Skill", "UI Preorder", "LevelStart" }, rec.mEvents);
        Assert.NotSame(first, Levels.RunCreateData);
        Assert.False(Pair.mIsDead);
    }

    static T Stamp<T>(eEditorSpriteType _type) where T : SpriteStampBase
    {
        T stamp = new GameObject(_type.ToString()).AddComponent<T>();
        stamp.mBaseType = _type;
        return stamp;
    }

    [Fact]
    public void ScoringEventsRaiseTheRunsValues()
    {
        Recorder rec = RunGame();
        SStamp_Reward crystal = Stamp<SStamp_Reward>(eEditorSpriteType.Reward_Crystal);
        SStamp_Reward advanced = Stamp<SStamp_Reward>(eEditorSpriteType.Reward_Crystal);
        advanced.mSubType = RewardCrystalSubType.Advanced;
        SStamp_RewardObstacle rune = Stamp<SStamp_RewardObstacle>(eEditorSpriteType.Reward_Obstacle);
        rune.mSubType = RewardObstacleSubType.RuneBox_Normal;
        SStamp_Enemy enemy = Stamp<SStamp_Enemy>(eEditorSpriteType.Enemy);
        enemy.mSubType = EnemySubType.JumpBug;
        enemy.mIsElite = true;
        SpriteUnit enemyUnit = new SpriteUnit(eSpriteType.Enemy) { mSpriteStamp = enemy };

        EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = crystal });
        EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = advanced });
        EventInterface.BroadCastEvent(new Event_Game_GetRewardObstacle() { mGetType = rune });
        EventInterface.BroadCastEvent(new Event_State_UnitDead() { mDeadSpr = enemyUnit, mDieType = eUnitDieType.AllMidAtk });

        //障碍约33、敌人约66(各有5%浮动)，跳虫按1.5倍
        GameRunData run = General.mGameRunData;
        Assert.Equal(4, rec.mRunCrystal.Count);
        Assert.Equal(10f, rec.mRunCrystal[0]);
        Assert.Equal(60f, rec.mRunCrystal[1]);
        Assert.InRange(rec.mRunCrystal[2] - 60, 31, 35);
        Assert.InRange(rec.mRunCrystal[3] - rec.mRunCrystal[2], 93, 104);
        Assert.Equal(rec.mRunCrystal[3], General.mRunCrystalScore);
        Assert.Equal(General.mRunCrystalScore, run.mCrystalScore);
        Assert.Equal(new int[] { 1, 1, 1, 1, 1, 1, 1 }, new int[] { run.mCrystal, run.mAdvancedCrystal, run.mRuneStone, run.mKillEmenyAmout, run.mKillEliteEnemy, run.mClampEnemy, run.mL1JumpBug });

        EventInterface.BroadCastEvent(new Event_Game_StartToReset() { mIsClearSocre = false });
        Assert.Equal(General.mRunCrystalScore, run.mCrystalScore);
        EventInterface.BroadCastEvent(new Event_Game_StartToReset() { mIsClearSocre = true });
        Assert.Equal(0, General.mRunCrystalScore);
        Assert.Equal(0, run.mCrystalScore);
    }

    [Fact]
    public void GuideModeRunsTheGuideInsteadOfTheGameProcess()
    {
        Recorder rec = RunGame(true);

        Assert.Equal(new List<string>() { "Smoke 1", "Stage GameRun", "Smoke -1", "Reset True" }, rec.mEvents);
        Assert.Null(Game.mGLP_GameProcess);
        Assert.NotNull(Game.mGLP_Guide);
        Assert.Equal(1, Global.mGameSaveData.mGuide);
        tk2dUIItem back = UI(eUIType.Guide).mRoot.FindScriptInChild<tk2dUIItem>("BackBtn");
        Assert.True(back.gameObject.activeInHierarchy);

        Click(back);
        Assert.True(PlayUntil(() => rec.mEvents.Contains("SectionEnd"), 30));
        Play(1);
        Assert.Equal(new List<string>() { "Smoke 1", "Stage GameRun", "Smoke -1", "Reset True", "GuidePageEnd", "SectionEnd" }, rec.mEvents);
        Assert.True(back.gameObject.activeInHierarchy);
        Assert.False(Pair.mIsDead);
    }

    //段落里的挑战触发器：激活即开始，限时内不受伤为成功
    static void Challenge(float _time)
    {
        GameObject root = new GameObject("ChallengeSection");
        root.AddComponent<SectionRootStamp>().mWidth = 1000;
        root.transform.position = Pair.mRoot.transform.position + new Vector3(300, 0, 0);
        Child(root, "ConfigLayer");
        GameObject trigger = Child(Child(Child(root, "FixedLayer"), "Other"), "Challenge");
        Child(trigger, "Model").AddComponent<Animation>();
        SStamp_Trigger stamp = trigger.AddComponent<SStamp_Trigger>();
        stamp.mBaseType = eEditorSpriteType.Trigger;
        stamp.mTriggerResult = eEditorTriggerResult.Challenge;
        stamp.mChallenge.mChallengeType = eChallengeType.InTimeHurt;
        stamp.mChallenge.mLogicType = eChallengeLogicType.NoHurt;
        stamp.mChallenge.mTimeLimit = _time;
        stamp.mConfigPrefabe = Prefab("Test/EndBoxConfig");
        SectionTray tray = new SectionTray();
        tray.Init(root.GetComponent<SectionRootStamp>());
        ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory.SetUpSectionUnit(tray);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ChallengeStartsAndEndsWithItsReward(bool _hurt)
    {
        Recorder rec = RunGame();
        rec.mEvents.Clear();
        int score = General.mRunCrystalScore;

        Challenge(2);
        Assert.Equal(new List<string>() { "ChallengeStart" }, rec.mEvents);
        Play(1);
        if (_hurt) Pair.BeInjure(null);
        Play(0.9f);
        Assert.Equal(_hurt ? 2 : 1, rec.mEvents.Count);
        Play(2);

        Assert.Equal(new List<string>() { "ChallengeStart", _hurt ? "ChallengeEnd 3" : "ChallengeEnd 1" }, rec.mEvents);
        Assert.Equal(_hurt ? 0 : 1, General.mGameRunData.mChallengeAmout);
        Assert.Equal(_hurt, General.mRunCrystalScore == score);
    }
}
