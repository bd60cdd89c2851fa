/*
 * Drives the preparation and result screens with simulated clicks on UI trees built from compact
 * text specs, then checks gold, save data, level data and visibility. Tree and Node turn a spec
 * into child objects, with components chosen by trailing marker characters. The Prefabs helpers
 * register scene resources built that way, and ToPrepare or ToGameRun then start the game and step
 * frames until the tested screen is up. FindLive finds live objects by name path, Click presses
 * and releases at an item's screen point, and Heard collects events raised after it is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

public class UITests : GameWorld
{
    /// <summary>
    /// Shared by every Node call and not reset by the test constructor, so each built node gets an
    /// x ten units past the previous one and no two share a position.
    /// </summary>
    static int sNode;

    //按描述搭子节点："A(B C!) D$"；! 按钮 $ 文本 % 精灵 & 动画 @ 语言开关(子节点挂在英文项下) # 滚动区 * 进度条 ^ 网格渲染
    static GameObject Tree(GameObject _root, string _spec)
    {
        // The stack holds the parent to return to at each ")"; parentheses must balance, since an
        // extra ")" pops an empty stack and throws.
        Stack<GameObject> parents = new Stack<GameObject>();
        GameObject cur = _root, last = null;
        // Parentheses are padded before splitting, so "A(B C!) D$" yields A ( B C! ) D$: A and D
        // go under the root, B and C under A, C becomes a button and D gets a text mesh.
        foreach (string token in _spec.Replace("(", " ( ").Replace(")", " ) ").Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (token == "(")
            {
                // "(" makes the node created just before it the parent, so a spec may not open
                // with "(" while last is null; after ")" last still names the group's final node,
                // so a following "(" nests under that node.
                parents.Push(cur);
                cur = last;
                // A language switch gets an "English" child holding an English LanguageButton, and
                // the grouped children are built under that child instead.
                if (cur.GetComponent<LanguageSwitch>() != null)
                {
                    cur = Child(cur, "English");
                    cur.AddComponent<LanguageButton>().mLageuage = eLanguageStr.English;
                }
            }
            else if (token == ")") cur = parents.Pop();
            else last = Node(cur, token);
        }
        return _root;
    }

    static GameObject Node(GameObject _parent, string _token)
    {
        // Only trailing markers are trimmed, so several can stack: "ChestsSceneScrollableArea#!"
        // becomes a scroll area that is also a button.
        string name = _token.TrimEnd('!', '$', '%', '&', '@', '#', '*', '^');
        GameObject go = Child(_parent, name);
        go.transform.position = new Vector3(++sNode * 10, 0, 0);
        foreach (char c in _token.Substring(name.Length))
        {
            switch (c)
            {
                case '!': Button(go); break;
                case '$': go.AddComponent<tk2dTextMesh>(); break;
                case '%': go.AddComponent<tk2dSprite>(); break;
                case '&': go.AddComponent<Animation>(); break;
                case '@': go.AddComponent<LanguageSwitch>(); break;
                case '#': go.AddComponent<tk2dUIScrollableArea>(); break;
                case '*': go.AddComponent<tk2dUIProgressBar>(); break;
                case '^': go.AddComponent<MeshRenderer>(); break;
            }
        }
        return go;
    }

    static GameObject Button(GameObject _go)
    {
        // Returns the same object so the call can wrap a prefab inline, as the commodity and chest
        // templates do.
        _go.AddComponent<tk2dUIItem>();
        _go.AddComponent<BoxCollider2D>();
        return _go;
    }

    //在准备场景与UI相机下按名字找，"A/B"为A之下的B
    static T FindLive<T>(string _path) where T : Component
    {
        foreach (GameObject root in new[] { GameObject.Find("Display"), GameObject.Find("UICamera") })
        {
            GameObject go = root;
            foreach (string name in _path.Split('/'))
            {
                // Each segment is searched beneath the previous match, so "BuyPos/Pos2/BuyBtn"
                // picks the Pos2 under BuyPos rather than the one under Commoditys; once a segment
                // fails, later ones stay null.
                Transform found = go == null ? null : go.FindScriptInChild<Transform>(name);
                go = found == null ? null : found.gameObject;
            }
            // The first root where the whole path resolves decides the result, even if that object
            // lacks a T; with no match the null is dereferenced by Click and Shown, so names
            // passed there must exist.
            if (go != null) return go.GetComponent<T>();
        }
        return null;
    }

    //按下松开：屏幕点由物体所在的相机算出(没有相机时即世界坐标)
    static void Click(tk2dUIItem _item)
    {
        tk2dCamera cam = _item.GetComponentInParent<tk2dCamera>();
        Vector3 point = cam != null ? cam.ScreenCamera.WorldToScreenPoint(_item.transform.position) : _item.transform.position;
        // Press and release each get their own stepped frame at the same point.
        Input.SetMouse(point, true);
        Step(1);
        Input.SetMouse(point, false);
        Step(1);
    }

    static void Click(string _name)
    {
        Click(FindLive<tk2dUIItem>(_name));
    }

    //开始界面的资源：点StartUI进入准备
    static void StartScenePrefabs()
    {
        // The start scene resource carries a StartGameStamp pointing at the test prefabs; StartUI
        // is the button ToPrepare clicks.
        StartGameStamp start = Prefab(ResNameTable.Scene_Prefab_StartSceneRes).AddComponent<StartGameStamp>();
        start.mShowRoot = Prefab("Test/StartShow");
        start.mShowUI = Tree(Prefab("Test/StartUIRoot"), "StartUI!");
        (start.mGameMusic = Prefab("Test/StartMusic")).AddComponent<AudioSource>();
        (start.mStartAudio = Prefab("Test/StartAudio")).AddComponent<AudioSource>();
    }

    //准备阶段的场景资源Scene/PrepareMapRes
    static void PreparePrefabs()
    {
        PrepareSceneStamp stamp = Prefab(ResNameTable.Scene_Prefab_PrepareMapRes).AddComponent<PrepareSceneStamp>();
        // Builds eight groups, from " UI_DiffPot1(DianLight DianDown DianLock)" through
        // UI_DiffPot8, spliced into the Dots node below.
        string dots = string.Concat(Enumerable.Range(1, 8).Select(i => " UI_DiffPot" + i + "(DianLight DianDown DianLock)"));
        // Names such as BuyRoot, UnlockBuyBtn and IconShow repeat across stages, so tests reach
        // them with paths like "CrownStage/UnlockBuyBtn".
        stamp.mShipBody = Tree(Prefab("Test/ShipBody"), "CameraPos(CrownScene ChestScene SkillScene AltarScene) Interaction("
            + "CrownStage(BtnZone(StoreBtn! SkillBtn! MusicBtn!(ButtonShow) SoundEftBtn!(ButtonShow) InquireRank! InquireAchievement! InquireFacebook! InquireTwitter!)"
            + " SkillShowRoot(SkillShowBoard! SkillShowScrollableArea#(Content))"
            + " GoodsShowRoot(SkillShowBoard! L2BuyInterface L3BuyInterface BuyBtnArea2! BuyBtnArea3! L2Unlocked L3Unlocked BuyBtnGlod1! BuyBtnGlod2! BuyBtnGlod3!)"
            + " BuyRoot(UnlockBuyBack! Text_GlodIn$ LockRoot& BtnSwitch@(UnlockBuyBtn! GrayBtn) BoxRoot&(TextBoxNumber$) AreaRoot(AeraPic2 AeraPic3 EftBuy_Scene) EftBuy_Box))"
            + " ChestsStage(ChestsStage(ChestsSceneScrollableArea#!(Content) LaybelRoot(LaybelBtn1! LaybelBtn2! LaybelBtn3! LaybelBtn4! Text_Achieve$ Eft_Lighter)"
            + " BuyRoot(buttonSwitch@(UnlockBuyBtn! GrayBtn) UnlockBuyBack! IconShow% Text_GlodIn$ TextSwitch@(Text_Lv$ Text_Name$ Text_Context$) LockRoot& Eft_BuyEffect)))"
            + " SkillStage(Commoditys(Pos1 Pos2 Pos3 Pos4 Pos5) BuyPos(Pos1 Pos2 Pos3 Pos4) ShowSwitch@(ExpText$ TitleText$))"
            + " AltarStage(AltarStage(MissionPos AltarBtn! StartBtn! DifTestText$ SkullOutPos SkullTargetPos SkullRotatePos ClickEffect SkullOutEffect Eft_GameStart"
            + " Buyareahint!(BuyareaSwitch@(aera2 aera3)) DoorBack(door_L1 door_L2 door_L3) Dots(" + dots + ") ProgressRoot(ProgressBar*) AreaIcon(Aera1 Aera2 Aera3 Aeraend))))");
        stamp.mGround = Prefab("Test/Ground");
        stamp.mCommodityStruct = Tree(Button(Prefab("Test/CommodityStruct")), "Text_gold$ Text_amount$ SelectRoot UI_EftBuy IconShow%");
        stamp.mSkillBuyStruct = Tree(Prefab("Test/SkillBuyStruct"), "SkillTrayShowOut^ SkillTrayShow SkillBuyShow IconShow% ValueText$ CoinBuy(CoinText$ BuyBtn!)");
        stamp.mSkillExptStruct = Tree(Prefab("Test/SkillExptStruct"), "TextSwitch@(Text_Name$ Text_Context$ Text_Level$) IconShow% LockRoot");
        stamp.mChestStruct = Tree(Button(Prefab("Test/ChestStruct")), "TextSwitch@(Text_Name$ Text_Context$ Text_Value$) IconShow% Text_Achievement$ GlodShow DiffRoot Text_Dif$"
            + " Back_Done Back_Normal GlodCoinBack Icon_Compelete");
        stamp.mMainMissionStruct = Tree(Prefab("Test/MissionStruct"), "IconShow% SkullTray DifText$ RedFace TextSwitch@(NameText$ ExpText$) renwu_Complete renwu_red_Change"
            + " renwu_blue_Change renwu_blue_Out renwu_red_Out renwu_Eye");
        FlyItemPrefab();
    }

    //飞行物预制体：引用按名字连到子节点
    static void FlyItemPrefab()
    {
        UI_FlyItem fly = Prefab("Test/FlyItem").AddComponent<UI_FlyItem>();
        Tree(fly.gameObject, "Animation& CrystalRoot CrystalText$ AntiqueRoot Antique% SunBadgeRoot SunBadgeText$ EftCrystalOut EftCoinOut EftAntiqueOut EftAntiqueGone EftCoinGone EftCrystalGone");
        // Each public field has its first character dropped and the rest looked up as a direct
        // child, so a field named mCrystalRoot would get the CrystalRoot child; GameObject fields
        // receive the child, others the child's component of that type, and unmatched fields keep
        // their value.
        foreach (FieldInfo field in typeof(UI_FlyItem).GetFields())
        {
            Transform node = fly.transform.Find(field.Name.Substring(1));
            if (node != null) field.SetValue(fly, field.FieldType == typeof(GameObject) ? node.gameObject : node.GetComponent(field.FieldType));
        }
    }

    //存档已过新手引导，从开始界面点进准备阶段
    static void ToPrepare(int _sunBadge)
    {
        // The preparation UI is grafted under the object named UICamera, which must exist once
        // StartGame returns.
        StartScenePrefabs();
        PreparePrefabs();
        StartGame();
        //启动场景里UI相机下的准备界面与引导层
        Tree(GameObject.Find("UICamera"), "UI_Prepare_OP(PrePare_leftMove! PrePare_RightMove! GlodText$ PurchaseRoot UI_OwnGlodShow&"
            + " SecondPanel(ChooseRoot(SureBtn! NoBtn!) ExplainRoot(verySureBtn!) BlackBtn! TextSwitch@(ExplainSHow$))) GuideRoot(GuideBtn! AnimationRoot&(Guide1 Guide2 Guide3 Guide4 Guide5))");
        Global.mGameSaveData.mGuide = 6;
        Global.mGameControlData.mSunBadge = _sunBadge;
        Click(FindLive<tk2dUIItem>("StartUI"));
        // 360 frames at the default 1/60 s delta is six seconds for the move into preparation.
        Step(60 * 6);
    }

    class Heard
    {
        public List<object> mEvents = new List<object>();

        [EventMethod(0)]
        void NoMoreGold(Event_PrepareUI_NoMoreGold _event) { mEvents.Add(_event); }

        [EventMethod(0)]
        void ResultEndFinish(Event_UI_ResultEndFinish _event) { mEvents.Add(_event); }
    }

    static Heard Listen()
    {
        Heard heard = new Heard();
        EventInterface.RegistEventListener(heard);
        return heard;
    }

    static int Gold
    {
        get { return Global.mGameControlData.mSunBadge; }
    }

    static bool Shown(string _path)
    {
        return FindLive<Transform>(_path).gameObject.activeInHierarchy;
    }

    static GameSaveData Saved()
    {
        // Parses the stored save through LitJson, so asserts see the persisted values rather than
        // Global's in-memory data.
        return JsonMapper.ToObject<GameSaveData>(SaveSystem.instance.LoadFile());
    }

    //开始界面直接切到跑关阶段
    static void ToGameRun()
    {
        // The launch scene runs seven seconds, then the current stage is replaced by GameRun and
        // given three more seconds.
        CommonPrefabs();
        GameRunWorld.GameRunPrefabs();
        //结算技能页：出售项模板与"下一步"按钮
        GameObject end = Prefab(ResNameTable.UI_Prefab_GameUIRes).GetComponent<GameUIStamp>().mLevelend;
        Tree(end.FindScriptInChild<Transform>("SkillUI").gameObject, "Text_gold$ Text_amount$ SelectRoot UI_EftBuy IconShow%").AddComponent<tk2dUIItem>();
        // Placed at (-500, -500), off the row of positive x positions along y = 0 that Node hands
        // out.
        Button(end.FindScriptInChild<Transform>("GoToNextBtn").gameObject).transform.position = new Vector3(-500, -500, 0);
        StartScenePrefabs();
        FlyItemPrefab();
        LaunchScene.Create();
        Step(60 * 7);
        ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
        Step(60 * 3);
    }

    [Theory]
    [InlineData(100, 70, false)]
    [InlineData(10, 10, true)]
    public void SkillPageSellsForGoldAndRefusesWithoutEnough(int _gold, int _left, bool _refused)
    {
        // The shield costs 30: 100 gold leaves 70 with no refusal, while 10 gold stays 10 and
        // NoMoreGold is heard. Listening starts after ToPrepare, so only purchase events count.
        ToPrepare(_gold);
        Heard heard = Listen();
        tk2dUIItem shield = FindLive<tk2dUIItem>("CommodityStruct(Clone)");
        Click(shield);
        Click(shield);
        //第一次购买要确认
        Click("SureBtn");
        Step(30);
        Assert.Equal(_left, Gold);
        Assert.Equal(_left.ToString(), FindLive<tk2dTextMesh>("GlodText").text);
        Assert.Equal(_refused, heard.mEvents.OfType<Event_PrepareUI_NoMoreGold>().Any());
    }

    [Fact]
    public void AltarDifficultyGoesIntoTheLevelData()
    {
        ToPrepare(100);
        Click("AltarBtn");
        Click("StartBtn");
        Step(60 * 3);
        // One altar click sets difficulty 1; starting copies it, with exactly one antique, into
        // the level data.
        Assert.Equal(1, Global.mLevelPreData.mSeletDifficult);
        Assert.Single(Global.mLevelPreData.mAntiqueList);
    }

    [Fact]
    public void SkillShelfAsksOnceAndFillsOnlyTheSlotsBought()
    {
        ToPrepare(1100);
        tk2dUIItem[] shelf = FindLive<Transform>("Commoditys").GetComponentsInChildren<tk2dUIItem>();
        Click(shelf[0]);
        Click(shelf[0]);
        Click("NoBtn");
        // Gold trace: NoBtn declines the prompt and keeps 1100; the next click buys without
        // asking, 1070; the second slot costs 1000, leaving 70; the second item costs 30, leaving
        // 40.
        Assert.Equal(1100, Gold);
        //已经问过一次，再点直接买
        Click(shelf[0]);
        Assert.Equal(1070, Gold);
        Step(60);
        //唯一的栏位已放了护盾
        Click(shelf[1]);
        Click(shelf[1]);
        Assert.Equal(1070, Gold);
        //用金币买第二个栏位
        Click("BuyPos/Pos2/BuyBtn");
        Click("SureBtn");
        Assert.Equal(70, Gold);
        Click(shelf[1]);
        Assert.Equal(40, Gold);
        Step(60);
        //下一级护盾不在仓库里
        Click(shelf[0]);
        Click(shelf[0]);
        Assert.Equal(40, Gold);
        Click("StartBtn");
        Step(60 * 3);
        Assert.Equal(1, Global.mLevelPreData.mADDHp);
        Assert.Equal(0.2f, Global.mLevelPreData.mADDMp);
    }

    [Fact]
    public void CrownStoreGrantsNothingUnpaidAndTheCommodityOncePaid()
    {
        ToPrepare(100);
        Click("StoreBtn");
        Click("BuyBtnGlod1");
        Click("CrownStage/UnlockBuyBtn");
        Step(60);
        // The purchase stays pending with PurchaseRoot shown until the SDK's test completion
        // succeeds, adding 50000 (100 + 50000 = 50100) and saving it.
        Assert.Equal(100, Gold);
        Assert.True(Shown("PurchaseRoot"));
        Assert.True(NoxSDK.CompletePurchaseForTest());
        Assert.Equal(50100, Gold);
        Assert.Equal(50100, Saved().mSunBadge);
        Assert.False(Shown("PurchaseRoot"));
    }

    [Fact]
    public void CrownStoreUnlocksAnAreaAndIgnoresAPaymentForAnotherCommodity()
    {
        ToPrepare(100);
        Click("StoreBtn");
        Click("BuyBtnArea2");
        Click("CrownStage/UnlockBuyBtn");
        //付款到达前换看金币
        Click("BuyBtnGlod1");
        Assert.True(NoxSDK.CompletePurchaseForTest());
        Assert.Equal(100, Gold);
        Assert.Equal(0, Global.mGameSaveData.mIsBuySecne2);
        Click("BuyBtnArea2");
        Click("CrownStage/UnlockBuyBtn");
        Assert.True(NoxSDK.CompletePurchaseForTest());
        // A payment completed while the area commodity is still selected is saved, hides its buy
        // button and shows L2Unlocked, leaving gold alone.
        Assert.Equal(1, Saved().mIsBuySecne2);
        Assert.False(Shown("BuyBtnArea2"));
        Assert.True(Shown("L2Unlocked"));
        Assert.Equal(100, Gold);
    }

    [Fact]
    public void PreparePagesMoveOneAtATimeBetweenTheEnds()
    {
        ToPrepare(100);
        Transform camera = Global.mCameraRoot.transform;
        // Stops run CrownScene, ChestScene, SkillScene, AltarScene; preparation opens at
        // AltarScene, the right end.
        Assert.Equal(FindLive<Transform>("AltarScene").position.x, camera.position.x);
        Assert.False(Shown("PrePare_RightMove"));
        Click("PrePare_leftMove");
        //镜头移动中再点无效
        Click("PrePare_leftMove");
        // The doubled click moves one page only; two more moves reach CrownScene, where the left
        // arrow hides.
        Step(40);
        Assert.Equal(FindLive<Transform>("SkillScene").position.x, camera.position.x);
        Click("PrePare_leftMove");
        Step(40);
        Click("PrePare_leftMove");
        Step(40);
        Assert.Equal(FindLive<Transform>("CrownScene").position.x, camera.position.x);
        Assert.False(Shown("PrePare_leftMove"));
        Assert.True(Shown("PrePare_RightMove"));
    }

    [Fact]
    public void AltarRaisesOncePerHalfSecondUpToTheUnlockedMaximum()
    {
        ToPrepare(100);
        tk2dTextMesh bonus = FindLive<tk2dTextMesh>("DifTestText");
        // Each accepted click adds 0.10: back-to-back clicks give only 1.10, a click 35 frames
        // later (about 0.58 s) gives 1.20, and the next is refused with ExplainRoot shown.
        Assert.Equal("1.00", bonus.text);
        Click("AltarBtn");
        Click("AltarBtn");
        Assert.Equal("1.10", bonus.text);
        Step(35);
        Click("AltarBtn");
        Assert.Equal("1.20", bonus.text);
        Step(35);
        Click("AltarBtn");
        Assert.Equal("1.20", bonus.text);
        Assert.True(Shown("ExplainRoot"));
    }

    [Fact]
    public void ResultScreenShowsTheRunScoreAndFinishes()
    {
        ToGameRun();
        ToolInterface.GetMoudleHandler<MHGame>().mGLP_General.GainCrystal(1234);
        UI_Game_ResultEnd end = ToolInterface.GetMoudleHandler<MHUIMgr>().GetUI(eUIType.Game_Result) as UI_Game_ResultEnd;
        Heard heard = Listen();
        //关卡结束流程展示技能页
        end.StartToShow(eGameResultUIState.Skill);
        Assert.Equal("1234", end.mRoot.FindScriptInChild<tk2dTextMesh>("GoldText").text);
        //动画片段播完时发出片段上的事件
        AnimationEventCall mid = end.mRoot.FindScriptInChild<AnimationEventCall>("Mid");
        // The Mid "end" event is fired by hand twice, around the GoToNextBtn click; exactly one
        // ResultEndFinish carrying Skill must follow.
        mid.OnAnimationEvent("end");
        Click(end.mRoot.FindScriptInChild<tk2dUIItem>("GoToNextBtn"));
        mid.OnAnimationEvent("end");
        Assert.Equal(eGameResultUIState.Skill, heard.mEvents.OfType<Event_UI_ResultEndFinish>().Single().mEndState);
    }

    [Fact]
    public void FlyItemFliesToItsIconAddsItsScoreAndEnds()
    {
        ToGameRun();
        GLP_GeneralHandler general = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;
        UI_Game_MainUI main = ToolInterface.GetMoudleHandler<MHUIMgr>().GetUI(eUIType.Game_MainUI) as UI_Game_MainUI;
        // A crystal worth 50 starts at (0, -300, 0); after 75 frames it sits on the crystal icon
        // in x and y, since the Vector2 casts drop z.
        Global.mFlyItemSystem.CreateSingleCrystal(50, new Vector3(0, -300, 0), 0, false, true);
        UI_FlyItem fly = GameObject.Find("FlyItemLayer").GetComponentInChildren<UI_FlyItem>();
        Step(75);
        Assert.Equal((Vector2)main.mCrystalIconSpr.transform.position, (Vector2)fly.transform.position);
        Assert.Equal(50, general.mRunCrystalScore);
        Step(40);
        // Unity's overloaded == reports a destroyed object as null, so this passes once the fly
        // item is gone.
        Assert.True(fly == null);
    }
}
