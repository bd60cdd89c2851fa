/*
 * Builds the GameObject hierarchies the run stage loads, and drives the game frame by frame for
 * the process tests. GameRunPrefabs sets the layer collision rules, then builds the game and guide
 * UIs, common stuff, effects, roles, animation samples and section resources through Prefab,
 * making child nodes from slash paths with Node, Nodes and Add. It finishes by adding an additive
 * scene for every section name not already loaded. RunGame calls CommonPrefabs, GameRunPrefabs and
 * the caller's extras in that order, creates the launch scene, registers a Recorder and waits for
 * MHGame. Play, PlayUntil and Click advance frames through Step and Input, and fire "end" on UI
 * animation clips so UI flows that wait for animation events can move on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PigeonCoopToolkit.Effects.Trails;

//跑关阶段(StageStart)的测试数据与驱动：各区域的测试共用
public class GameRunWorld : GameWorld
{
    //关卡段落根：FixedLayer/Other与ConfigLayer
    protected static GameObject Section(GameObject _root, float _width)
    {
        // Returns the root so calls can be nested. The width is whatever the caller passes: 0,
        // 1000 or 2000 in this file.
        _root.AddComponent<SectionRootStamp>().mWidth = _width;
        Child(Child(_root, "FixedLayer"), "Other");
        Child(_root, "ConfigLayer");
        return _root;
    }

    //按路径找或建子节点，如"NumberRoot/UIGlodCoinEffect"
    protected static GameObject Node(GameObject _root, string _path)
    {
        // Walks one segment at a time. Each segment reuses a matching child, or creates one with
        // Child, and that node becomes the parent for the next segment. For example,
        // "Slide/LimitPos" finds or creates Slide and then LimitPos under it.
        foreach (string name in _path.Split('/'))
        {
            Transform found = null;
            foreach (Transform child in _root.transform)
            {
                // The loop does not break, so if several children share a name, the last one wins.
                if (child.name == name) found = child;
            }
            _root = found != null ? found.gameObject : Child(_root, name);
        }
        return _root;
    }

    protected static GameObject Nodes(GameObject _root, params string[] _paths)
    {
        // Returns the root, not the nodes, so a call can be wrapped directly in another Node or
        // Nodes call.
        foreach (string path in _paths) Node(_root, path);
        return _root;
    }

    protected static T Add<T>(GameObject _root, string _path) where T : Component
    {
        // Adds a new component on every call, even when the node already has one of that type.
        return Node(_root, _path).AddComponent<T>();
    }

    //界面按钮：各自的位置和点击范围
    protected static tk2dUIItem Button(GameObject _root, string _path)
    {
        tk2dUIItem item = Add<tk2dUIItem>(_root, _path);
        item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
        // The counter is incremented before use, so the first button after a reset sits at x =
        // -500 and each later one 100 further right. With 40-unit colliders, neighbouring buttons
        // under the same parent never overlap.
        item.transform.localPosition = new Vector3(-600 + 100 * ++sButtons, 300, 0);
        return item;
    }
    /// <summary>
    /// Reset only in GameUI, so the guide's BackBtn, built later, keeps counting on from the game
    /// UI buttons.
    /// </summary>
    protected static int sButtons;

    protected static void Texts(GameObject _root, params string[] _paths)
    {
        foreach (string path in _paths) Add<tk2dTextMesh>(_root, path);
    }

    //UI/GameUIRes：游戏操作、主界面、结算、BOSS界面
    protected static GameUIStamp GameUI()
    {
        sButtons = 0;
        GameUIStamp ui = Prefab(ResNameTable.UI_Prefab_GameUIRes).AddComponent<GameUIStamp>();
        // Nodes returns the prefab root, so mOPerator is the whole operator UI, with the LD and
        // slider nodes created inside it.
        GameObject op = ui.mOPerator = Nodes(Prefab("Test/UI_Game_OP"), "LD", "Slide/Slider_btn");
        Node(op, "Slide/LimitPos").transform.localPosition = new Vector3(0, 100, 0);
        foreach (string btn in new string[] { "UpBtn", "DownBtn" })
        {
            MyVirtualButton button = Add<MyVirtualButton>(op, btn);
            // Each virtual button gets a collider and Up and Down roots, so both of its visual
            // states have a node.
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
        // PlayUntil finds AnimationEventCall components under the UI camera, so this clip can send
        // its "end" event during tests.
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
            // Each switch gets an English button with expected text children, under the same path
            // the runtime looks up.
            Add<LanguageSwitch>(end, text);
            Add<LanguageButton>(end, text + "/English").mLageuage = eLanguageStr.English;
            Texts(end, text + "/English/ExpText", text + "/English/NameText");
        }
        Add<tk2dUIItem>(end, "SkillUIRoot/SkillUI");
        Add<tk2dSprite>(end, "SkillUIRoot/SkillUI/IconShow");
        Add<tk2dSprite>(end, "ResueltUIRoot/MissionUI/IconShow");
        Texts(end, "SkillUIRoot/SkillUI/Text_gold", "SkillUIRoot/SkillUI/Text_amount", "ResueltUIRoot/MissionUI/DifText", "PreorderRoot/LoopText", "PreorderRoot/LevelText",
            "PreorderRoot/DifText", "PreorderRoot/BounesText", "NumberRoot/GoldText", "NumberRoot/SunText", "NumberRoot/HeartText", "NumberRoot/BounesText");
        // These are the names ResultButton looks up in the process tests.
        foreach (string btn in new string[] { "SkillUIRoot/GoToNextBtn", "ResueltUIRoot/EndBtn", "ResueltUIRoot/NextBtn", "ResueltUIRoot/GuideBtn" })
        {
            Button(end, btn);
        }
        Add<tk2dSprite>(end, "SkillUIRoot/SkillIconGroup/IconShowTemp");
        Add<tk2dSprite>(end, "AntiqueUIRoot/AntiqueGroup/AntiqueTray/Sprite");
        // Mid gets an AnimationEventCall so that result-screen flows waiting on its clip can be
        // driven by PlayUntil.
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
        // Putting every UI part on the UI layer pairs with the collision rule above, so player
        // bodies never hit UI colliders.
        foreach (GameObject part in new GameObject[] { gameUI.mOPerator, gameUI.mMainUI, gameUI.mLevelend, gameUI.mBossUI }) part.SetGameObjectLayer(ui);
        GameObject guide = Prefab(ResNameTable.UI_Prefab_UI_Guide);
        Button(guide, "BackBtn");
        Add<Animation>(guide, "Mid");
        // Builds Guide1 to Guide5 on both the left and the right side under Mid.
        for (int i = 1; i <= 5; i++) Nodes(guide, "Mid/LeftRoot/Guide" + i, "Mid/RightRoot/Guide" + i);

        // GetComponent rather than AddComponent: the stamp is expected to exist on this prefab
        // already, hence the ordering note above.
        mCommonStuffStamp stuff = Prefab(ResNameTable.Stuff_Prefab_CommonStuff).GetComponent<mCommonStuffStamp>();
        stuff.mCommonSection = Section(Prefab("Test/CommonSection"), 0);
        stuff.mCloud = Nodes(Prefab("Test/Cloud"), "Eft_CloudMove", "Eft_CloudStay", "guoguan_L1", "guoguan_L2", "guoguan_L3");
        GameObject box = stuff.mEndBox = Nodes(Prefab("Test/EndBox"), "LetterRoot", "Eft_Trail", "Eft_open");
        SStamp_Item item = box.AddComponent<SStamp_Item>();
        item.mBaseType = eEditorSpriteType.Item;
        item.mSubType = ItemSubType.EndBox;
        // The same prefab name is requested by Challenge in the process tests, which relies on the
        // ActionStamp added here.
        item.mConfigPrefabe = Prefab("Test/EndBoxConfig");
        item.mConfigPrefabe.AddComponent<ActionStamp>();
        Add<LanguageSwitch>(box, "LetterSwitch");
        Add<LanguageButton>(box, "LetterSwitch/English").mLageuage = eLanguageStr.English;
        Nodes(box, "LetterSwitch/English/LetterC", "LetterSwitch/English/LetterB", "LetterSwitch/English/LetterA", "LetterSwitch/English/LetterS");
        Add<Animation>(box, "Model");

        // mFlyItem is read from the stamp, not created here.
        GameObject fly = stuff.mFlyItem;
        UI_FlyItem flyItem = fly.AddComponent<UI_FlyItem>();
        flyItem.mAnimation = fly.AddComponent<Animation>();
        flyItem.mCrystalRoot = Node(fly, "Crystal");
        flyItem.mCrystalText = Add<tk2dTextMesh>(fly, "Crystal/Text");
        flyItem.mAntiqueRoot = Node(fly, "Antique");
        flyItem.mAntique = Add<tk2dSprite>(fly, "Antique/Icon");
        flyItem.mSunBadgeRoot = Node(fly, "SunBadge");
        flyItem.mSunBadgeText = Add<tk2dTextMesh>(fly, "SunBadge/Text");
        // All three "out" effects share one node, and all three "gone" effects share another.
        flyItem.mEftCrystalOut = flyItem.mEftCoinOut = flyItem.mEftAntiqueOut = Node(fly, "EftOut");
        flyItem.mEftAntiqueGone = flyItem.mEftCoinGone = flyItem.mEftCrystalGone = Node(fly, "EftGone");

        List<EffectStamp> effects = new List<EffectStamp>();
        // One effect prefab is made per enum value, in the order GetValues returns them. The
        // indexing by (int)type below assumes those values run 0, 1, 2 and so on in that order.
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
            // Both role prefabs get a rigidbody, a radius-40 circle and the Player layer, which
            // the ignore rule above keeps from colliding with each other.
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
            // Creates one Animation node per eAnimationData value, named after the value, each
            // with a "Node" child.
            Node(Add<Animation>(Prefab(ResNameTable.Animation_Prefab_SampleData), curve.ToString()).gameObject, "Node");
        }

        foreach (string map in new string[] { ResNameTable.Map_Prefab_Section_Lv1, ResNameTable.Map_Prefab_Section_Lv2, ResNameTable.Map_Prefab_Section_Lv3, ResNameTable.Map_Prefab_Section_Guide })
        {
            SectionResStamp res = Prefab(map).AddComponent<SectionResStamp>();
            res.mGound = Prefab(map + "_Ground");
            res.mFarObjList = new GameObject[] { Section(Prefab(map + "_Far"), 1000), Section(Prefab(map + "_FarFar"), 1000) };
            res.mFlyEffects = Prefab(map + "_FlyEffects");
            Stamp_BulletDataAll side = (res.mSideAtker = Prefab(map + "_SideAtker")).AddComponent<Stamp_BulletDataAll>();
            // All three groups share one empty array, so the side attacker has no bullets to fire.
            side.mLowGroups = side.mMidGroups = side.mHeightGroups = new SBS_BulletGroup[0];
            res.mSectionList = new GameObject[5];
            // Five sections, each 2000 wide, are named by suffix _Section0 to _Section4.
            for (int i = 0; i < 5; i++) res.mSectionList[i] = Section(Prefab(map + "_Section" + i), 2000);
        }
        // Runs before the mS_ name lists below are read.
        ResNameTable.FillName();
        foreach (List<string> list in new List<string>[] { ResNameTable.mS_Guide, ResNameTable.mS_NormalL1, ResNameTable.mS_NormalL2, ResNameTable.mS_NormalL3,
            ResNameTable.mS_FlyL1, ResNameTable.mS_FlyL2, ResNameTable.mS_FlyL3, ResNameTable.mS_BossL1, ResNameTable.mS_BossL2, ResNameTable.mS_BossL3 })
        {
            foreach (string name in list)
            {
                // Names whose scene is already valid are skipped, so repeated calls in one process
                // do not stack duplicate scenes.
                if (SceneManager.GetSceneByName(name).IsValid()) continue;
                SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
                // Each scene gets a 2000-wide section root with the scene's own name.
                SceneManager.MoveGameObjectToScene(Section(new GameObject(name), 2000), SceneManager.GetSceneByName(name));
            }
        }
    }

    //记录跑关中的事件
    public class Recorder
    {
        /// <summary>
        /// The handlers are private and found through EventMethod. Each appends a short tag that
        /// tests compare as exact lists.
        /// </summary>
        public List<string> mEvents = new List<string>();
        [EventMethod(0)] void On(Event_Game_LevelStart _e) { mEvents.Add("LevelStart"); }
        [EventMethod(0)] void On(Event_Game_LevelEnd _e) { mEvents.Add("LevelEnd"); }
        [EventMethod(0)] void On(Event_Game_StartToReset _e) { mEvents.Add("Reset " + _e.mIsClearSocre); }
        [EventMethod(0)] void On(Event_Game_ChallengeStart _e) { mEvents.Add("ChallengeStart"); }
        [EventMethod(0)] void On(Event_Game_ChallengeEnd _e) { mEvents.Add("ChallengeEnd " + _e.mChallenge.ResultState); }
        [EventMethod(0)] void On(Event_UI_ResultEndFinish _e) { mEvents.Add("UI " + _e.mEndState); }
        public List<float> mRunCrystal = new List<float>();
        /// <summary>
        /// Only run-crystal changes are kept, stored as the values sent, which tests read as
        /// running totals.
        /// </summary>
        [EventMethod(0)] void On(Event_Game_ValueChange _e) { if (_e.mChangeType == eChangeValueType.RunCrystal) mRunCrystal.Add(_e.mValue); }
        [EventMethod(0)] void On(Event_UI_GuideEnd _e) { mEvents.Add("GuidePageEnd"); }
        [EventMethod(0)] void On(Event_Game_SectionEnd _e) { mEvents.Add("SectionEnd"); }
        [EventMethod(0)] void On(Event_PairState_DeadFront _e) { mEvents.Add("Dead"); }
        /// <summary>
        /// The load-end state is appended as it is, producing entries such as "Smoke 1" and "Smoke
        /// -1".
        /// </summary>
        [EventMethod(0)] void On(GEvent_LoadGame_End _e) { mEvents.Add("Smoke " + _e.mState); }
        [EventMethod(0)] void On(Event_Stage_Switch _e) { mEvents.Add("Stage " + _e.mNextStage); }
    }

    /// <summary>
    /// Returns null until the run stage has created MHGame. RunGame polls it to know when the stage
    /// exists.
    /// </summary>
    public static MHGame Game { get { return ToolInterface.GetMoudleHandler<MHGame>(); } }

    //界面动画片段播到事件帧：每个新播放的片段回调一次
    public static void Play(float _seconds)
    {
        // The condition is never true, so Play always spends the full duration.
        PlayUntil(() => false, _seconds);
    }

    //播放直到条件成立(最多_seconds秒)
    public static bool PlayUntil(Func<bool> _done, float _seconds = 60)
    {
        // Runs up to _seconds × 60 single steps and checks the condition before each one. For
        // example, Play(0.5f) gives 30 steps, and ClipEvent gives exactly one.
        for (int i = 0; i < _seconds * 60 && !_done(); i++)
        {
            Step(1);
            foreach (AnimationEventCall call in Global.mUICamera.GetComponentsInChildren<AnimationEventCall>())
            {
                // Components with no clip name, or whose named clip is missing, are skipped.
                AnimationState clip = call.mPlayName == null ? null : call.mAnimation[call.mPlayName];
                if (clip != null && clip.enabled && clip.time != float.NegativeInfinity)
                {
                    // Negative infinity marks the clip as already handled, and the check above
                    // skips clips with that mark, so "end" is sent once instead of on every frame.
                    clip.time = float.NegativeInfinity;
                    call.OnAnimationEvent("end");
                }
            }
        }
        // Checked once more after the loop, so the result is false only when time ran out before
        // the condition held.
        return _done();
    }

    public static void ClipEvent()
    {
        Play(1f / 60);
    }

    //用输入点击界面按钮
    public static void Click(tk2dUIItem _item)
    {
        // Converts the button's world position to a screen point with the UI camera. The press
        // lasts one frame and the release comes on the next.
        Vector3 screen = Global.mUICamera.ScreenCamera.WorldToScreenPoint(_item.transform.position);
        Input.SetMouse(screen, true);
        Step(1);
        Input.SetMouse(screen, false);
        Step(1);
    }

    protected static UIEntity UI(eUIType _type)
    {
        return ToolInterface.GetMoudleHandler<MHUIMgr>().GetUI(_type);
    }

    //启动游戏并进入跑关阶段，关卡开始(Event_Game_LevelStart)后返回
    //_prefabs：各区域补充的预制体数据；_beforeRun：切到跑关前(关卡预设数据已重置)
    public static Recorder RunGame(bool _guide = false, Action _prefabs = null, Action _beforeRun = null)
    {
        // GameRunPrefabs must follow CommonPrefabs, and the caller's extras run last so they can
        // change what was just built.
        CommonPrefabs();
        GameRunPrefabs();
        if (_prefabs != null) _prefabs();
        LaunchScene.Create();
        // Gives the launch scene 420 steps, which is seven seconds at 60 steps a second, before
        // anything else is done.
        Step(60 * 7);
        Recorder rec = new Recorder();
        EventInterface.RegistEventListenerGlobal(rec);
        //开始按钮：黑烟遮住屏幕后进入跑关
        Global.mLoadSmoke.Start();
        if (!_guide)
        {
            // Outside guide mode the guide flag is set to 1 and the preset data is reset.
            // _beforeRun runs after that reset so its values survive, and only then does the stage
            // switch to GameRun.
            Global.mGameSaveData.mGuide = 1;
            Global.mLevelPreData.Reset();
            if (_beforeRun != null) _beforeRun();
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
        }
        // Waits up to 180 steps for MHGame to appear, stopping early once it does.
        for (int i = 0; i < 60 * 3 && Game == null; i++) Step(1);
        // Registers for the stage's own events as well, once the stage exists, then plays five
        // seconds to reach the level start.
        EventInterface.RegistEventListener(rec);
        Play(5);
        return rec;
    }
}
