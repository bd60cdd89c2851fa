/*
 * Exercises map building and scrolling through a real run. NormalSections writes a width, a fixed
 * crystal and optional generate groups into each normal section scene, Stamp and Layer place
 * sprite stamps on named layers, and Run starts the game with that setup callback. After the run
 * starts, the Sections, Units and CameraX accessors read the live section manager, unit manager
 * and camera, and UnitXs gives unit positions relative to a section start so they can be compared
 * with the placed x values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : GameWorld
{
    /// <summary>
    /// Collects entered, ended-section and level-end events in arrival order, and keeps the entered
    /// roots separately so a later null check can tell whether a root object was destroyed.
    /// </summary>
    class SectionListener
    {
        public List<SectionTray> mEntered = new List<SectionTray>();
        public List<GameObject> mEnteredRoots = new List<GameObject>();
        public List<SectionTray> mLeft = new List<SectionTray>();
        public List<LevelLogicData> mEnded = new List<LevelLogicData>();
        [EventMethod(0)] void On(Event_Game_EnterNewSection _e) { mEntered.Add(_e.mNewSection); mEnteredRoots.Add(_e.mNewSection.mSectionRootStamp.gameObject); }
        [EventMethod(0)] void On(Event_Game_SectionEnd _e) { mLeft.Add(_e.mSection); }
        [EventMethod(0)] void On(Event_Game_LevelEnd _e) { mEnded.Add(_e.mEndCreateData); }
    }

    /// <summary>
    /// Creates a child named after the stamp type at local x on the parent and sets its base type,
    /// so positions are relative to the layer.
    /// </summary>
    static T Stamp<T>(GameObject _parent, eEditorSpriteType _type, float _x) where T : SpriteStampBase
    {
        GameObject obj = Child(_parent, typeof(T).Name);
        obj.transform.localPosition = new Vector3(_x, 0, 0);
        T stamp = obj.AddComponent<T>();
        stamp.mBaseType = _type;
        return stamp;
    }

    static GameObject Layer(GameObject _root, string _name)
    {
        return _root.FindScriptInChild<Transform>(_name).gameObject;
    }

    //普通段落场景的内容：宽度、固定层x=100的水晶、一个组(每个生成器在x=200+难度放一颗水晶)
    static List<GameObject> NormalSections(float _width, params int[] _generates)
    {
        List<GameObject> roots = new List<GameObject>();
        // Each normal scene gets the same content, so whichever section the run picks has known
        // unit positions.
        foreach (string name in ResNameTable.mS_NormalL1)
        {
            // The first root object of the loaded scene is treated as the section root.
            GameObject root = SceneManager.GetSceneByName(name).GetRootGameObjects()[0];
            root.GetComponent<SectionRootStamp>().mWidth = _width;
            Stamp<SStamp_Reward>(Layer(root, "Other"), eEditorSpriteType.Reward_Crystal, 100);
            foreach (int diff in _generates)
            {
                // Find returns null until the first generate creates Group, so later generates
                // reuse the same group node.
                Transform group = Layer(root, "ConfigLayer").transform.Find("Group") ?? Child(Layer(root, "ConfigLayer"), "Group").AddComponent<GroupRootStamp>().transform;
                // Each generate node holds one crystal at 200 + difficulty and has a GenerateStamp
                // with that difficulty, so difficulty 2 puts its crystal at x = 202.
                Stamp<SStamp_Reward>(Child(group.gameObject, "Generate" + diff), eEditorSpriteType.Reward_Crystal, 200 + diff).transform.parent.gameObject.AddComponent<GenerateStamp>().mDifficulty = diff;
            }
            roots.Add(root);
        }
        return roots;
    }

    static void Run(Action _beforeRun)
    {
        // _beforeRun runs inside RunGame, so edits to scenes and global data are in place when the
        // run reads them.
        GameRunWorld.RunGame(false, null, _beforeRun);
    }

    static SectionMgr Sections { get { return ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr; } }
    static MHUnit Units { get { return ToolInterface.GetMoudleHandler<MHUnit>(); } }
    static float CameraX { get { return ToolInterface.GetMoudleHandler<MHCameraMove>().CameraPos.x; } }

    /// <summary>
    /// Positions are taken relative to the section start and sorted, so order does not matter; with
    /// mStartX 300, a crystal at world x 400 reports 100.
    /// </summary>
    static List<float> UnitXs(SectionTray _section)
    {
        List<float> xs = new List<float>();
        foreach (SpriteUnit unit in _section.mSectionUnitMgr.mSpriteList) xs.Add(unit.mRoot.transform.position.x - _section.mStartX);
        xs.Sort();
        return xs;
    }

    //任务要两个特殊关：一个场景四关，首关普通，随后两关特殊，其余普通，最后Boss
    [Fact]
    public void MissionNeedingSpecialLevelsGetsThatManyAndNoMore()
    {
        MapCreaterData data = new MapCreaterData() { mNewestLevel = 1, mBaseDiffiult = 5, mNowLoop = 1 };
        data.mMissionList = new List<MissionMapTray>() { new MissionMapTray() { mNeedSpecialLevel = 2 } };
        MapFactory.GenerateCompeleteLoopLevelData(data);
        Assert.Equal(new List<eLevelSectionType>() { eLevelSectionType.FreeMode, eLevelSectionType.SpecialMode, eLevelSectionType.SpecialMode, eLevelSectionType.FreeMode, eLevelSectionType.BossMode },
            data.mResultList.ConvertAll(_l => _l.mLevelSectionType));
    }

    //长树陷阱：玩家到它400以内时触发，树干按片段长成网格
    [Fact]
    public void GrowTreeTrapGrowsItsTrunkIntoTheMesh()
    {
        Run(() =>
        {
            foreach (GameObject root in NormalSections(1500))
            {
                // The trap is at local x 1000 in a 1500 wide section, and its value of 300 sets
                // the trunk height checked below.
                SStamp_Trap trap = Stamp<SStamp_Trap>(Layer(root, "Other"), eEditorSpriteType.Trap, 1000);
                trap.mSubType = eSubTrapType.GrownTree;
                trap.mValue = 300;
                trap.mTrgger.mIsTurn = true;
                trap.mTrgger.mTirggerDistance = 400;
                DynamicCreateBase tree = Child(trap.gameObject, "DynamicTree").AddComponent<DynamicCreateBase>();
                tree.mGrowTime = 2;
                tree.mBranchLowBegin = 0.3f;
                tree.mBranchHightEnd = 0.6f;
            }
        });
        // The trap is taken from the first section unit tray.
        SpriteUnit unit = Units.GetSectionUnitTrays()[0].mSpriteList.Find(_u => _u.mSpriteStamp is SStamp_Trap);
        MeshFilter tree = unit.mRoot.FindScriptInChild<MeshFilter>("DynamicTree");
        Mesh mesh = tree.mesh;
        // Before the trigger, every vertex of the tree mesh is at the origin.
        Assert.All(mesh.vertices, _v => Assert.Equal(Vector3.zero, _v));
        float before = 0;
        // Steps until the first vertex moves or 600 steps pass, remembering the player distance
        // from the step before the change, which brackets the trigger moment.
        for (int i = 0; i < 60 * 10 && mesh.vertices[0].sqrMagnitude == 0; i++)
        {
            before = unit.mRoot.transform.position.x - Units.mainPlayer.mRoot.transform.position.x;
            Step(1);
        }
        float after = unit.mRoot.transform.position.x - Units.mainPlayer.mRoot.transform.position.x;
        // The distance must drop from above 400 to 400 or below on the triggering step.
        Assert.True(before > 400 && after <= 400, before + " " + after);
        Step(60);
        // Vertices 8 and 9 (2 + 8 * 0 + 6 and + 7) are the end pair of the first segment, and 60
        // more steps bring their midpoint to 60, a fifth of 300.
        Assert.Equal(60, (mesh.vertices[8].y + mesh.vertices[9].y) / 2, 3);
        // Index 2 + 8 * 4 + 6 = 40 is the end of the fifth segment, which is still at the origin,
        // so growth is not finished.
        Assert.Equal(Vector3.zero, mesh.vertices[2 + 8 * 4 + 6]);
        Step(60 * 4);
        //根部宽mRootWidth，第i段末端在高度(i+1)/5*300处，宽度从100递减到100*mWidthDecay
        Assert.Equal(new Vector3(-50, 0, 0), mesh.vertices[0]);
        Assert.Equal(new Vector3(50, 0, 0), mesh.vertices[1]);
        for (int i = 0; i < 5; i++)
        {
            // Each segment takes 8 vertices after the two root ones, and its last two mark the
            // segment end, so i = 2 reads indices 24 and 25.
            Vector3 left = mesh.vertices[2 + 8 * i + 6], right = mesh.vertices[2 + 8 * i + 7];
            Assert.Equal((i + 1) * 60f, (left.y + right.y) / 2, 3);
            // End width shrinks linearly from 100 to 20, so i = 0 gives Lerp(100, 20, 0.2) = 84.
            Assert.Equal(Mathf.Lerp(100, 20, (i + 1) / 5f), Vector3.Distance(left, right), 3);
        }
        // Growth is done in the mesh, and the tree transform keeps unit scale.
        Assert.Equal(Vector3.one, tree.transform.localScale);
    }

    //远景随镜头移动：近层0.175倍、远层0.045倍反向平移，移出左边的排到队尾
    [Fact]
    public void FarSpaceScrollsAgainstTheCameraAndWrapsAround()
    {
        Run(() => NormalSections(6000));
        Transform far = ToolInterface.GetMoudleHandler<MHMap>().mMapRoot.FindScriptInChild<Transform>("FarSpace");
        List<Vector3> start = new List<Vector3>();
        // Children are read back by index below, so the expected positions depend on the child
        // order staying the same while x wraps.
        foreach (Transform obj in far) start.Add(obj.localPosition);
        float camera = CameraX;
        Step(60 * 25);
        float moved = CameraX - camera;
        Assert.InRange(moved, 6000, 9000);
        int wrapped = 0;
        for (int i = 0; i < start.Count; i++)
        {
            Vector3 now = far.GetChild(i).localPosition;
            // The scroll rate is chosen by depth: z 1000 gives 0.175, z 1500 gives 0.045, and any
            // other depth is expected not to move.
            float rate = start[i].z == 1000 ? 0.175f : start[i].z == 1500 ? 0.045f : 0;
            float x = start[i].x - moved * rate;
            // An element past -1000 minus half the screen width wraps forward by 4000; with a 1280
            // screen the limit is -1640, so x = -1700 becomes 2300.
            if (rate > 0 && x <= -1000 - DisplayTool.mScreenWidth * 0.5f)
            {
                x += 4000;
                wrapped++;
            }
            Assert.Equal(x, now.x, 0.5);
            Assert.Equal(start[i].y, now.y, 0.5);
        }
        // Exactly one element wraps over this camera distance.
        Assert.Equal(1, wrapped);
    }

    //段落单位到镜头0.8屏内才显示；侧边组的单位归公共段落，落到镜头0.8屏后时被清掉
    [Fact]
    public void SectionUnitsShowNearTheCameraAndSideUnitsLiveInTheCommonSection()
    {
        Run(() =>
        {
            // Gives the common section prefab a SideLayer that side units can be parented to.
            Child(Prefab("Test/CommonSection"), "SideLayer");
            foreach (GameObject root in NormalSections(1500))
            {
                // This crystal is set to (1400, 600) and is found later by its y of 600.
                Stamp<SStamp_Reward>(Layer(root, "Other"), eEditorSpriteType.Reward_Crystal, 1400).transform.localPosition = new Vector3(1400, 600, 0);
                // The side group sits under the section's own SideLayer, but its unit is expected
                // to end up in the common section.
                GameObject side = Child(Child(root, "SideLayer"), "Side");
                side.AddComponent<GroupRootStamp>();
                Stamp<SStamp_Reward>(Child(side, "Generate"), eEditorSpriteType.Reward_Crystal, 700).transform.parent.gameObject.AddComponent<GenerateStamp>().mDifficulty = 1;
            }
        });
        float range = DisplayTool.mScreenWidth * 0.8f;
        SectionTray section = Units.GetSectionUnitTrays()[0].mSectionTray;
        SpriteUnit far = section.mSectionUnitMgr.mSpriteList.Find(_u => _u.mRoot.transform.position.y == 600);
        SectionUnitTray common = Sections.mCommonSectionTray.mSectionUnitMgr;
        SpriteUnit side = common.mSpriteList[0];
        // Only the fixed crystal and the high crystal belong to the section, and the side crystal
        // is not in this list.
        Assert.Equal(2, section.mSectionUnitMgr.mSpriteList.Count);
        // The side unit keeps its section-relative x, 700 past the section start.
        Assert.Equal(section.mStartX + 700, side.mRoot.transform.position.x);
        Assert.Same(Sections.mCommonSectionTray.mSideLayer.transform, side.mRoot.transform.parent);

        // The crystal at x 1400 starts hidden because it is more than 0.8 screen widths from the
        // camera.
        Assert.False(far.mRoot.activeSelf);
        for (int i = 0; i < 60 * 10 && !far.mRoot.activeSelf; i++) Step(1);
        // It turns on within 100 of the moment the camera plus 0.8 screen width reaches its x.
        Assert.InRange(CameraX + range - far.mRoot.transform.position.x, 0, 100);
        for (int i = 0; i < 60 * 10 && common.mSpriteList.Contains(side); i++) Step(1);
        // Removal happens once the camera is 0.8 screen width past the side unit, within 100.
        Assert.InRange(CameraX - range - (section.mStartX + 700), 0, 100);
        // Unity's == reports a destroyed object as null, so this checks that the root was
        // destroyed and not only removed from the list.
        Assert.True(side.mRoot == null);
    }

    //组按当前难度留下一个生成器：难度表给出的档位，关卡编辑器可指定，没有该档位时留第一个
    [Theory]
    [InlineData(0, 0, new int[] { 1, 2, 3 }, 1)]
    [InlineData(10, 0, new int[] { 1, 2, 3 }, 2)]
    [InlineData(0, 3, new int[] { 1, 2, 3 }, 3)]
    [InlineData(0, 0, new int[] { 3, 2 }, 3)]
    public void GroupKeepsTheGenerateOfTheRunDifficulty(int _select, int _editor, int[] _generates, int _kept)
    {
        Run(() =>
        {
            NormalSections(1500, _generates);
            Global.mLevelPreData.mSeletDifficult = _select;
            // The editor difficulty counts only when the level editor flag is on, so 0 leaves it
            // off.
            Global.mManualData.mOpenLevelEditor = _editor > 0;
            Global.mManualData.mDifficult = _editor;
        });
        SectionTray section = Units.GetSectionUnitTrays()[0].mSectionTray;
        GroupTray group = section.mGroupList[0];
        // Traced cases: select 0 keeps 1, select 10 keeps 2, an editor value of 3 keeps 3, and
        // with generates 3 and 2 the first one, 3, is kept.
        Assert.Equal(_kept, group.mActiveGenerate.mGenerateStamp.mDifficulty);
        // Only the fixed crystal and the kept generate's crystal remain, so keeping 2 gives 100
        // and 202.
        Assert.Equal(new List<float>() { 100, 200 + _kept }, UnitXs(section));
        // Unused generate nodes are removed from Group, leaving one child.
        Assert.Equal(1, Layer(section.mSectionRootStamp.gameObject, "Group").transform.childCount);
    }

    [Fact]
    public void RunBuildsEachNextSectionAheadAndHandsItsUnitsToTheFactory()
    {
        SectionListener listener = new SectionListener();
        Run(() => NormalSections(1500, 1, 2));
        // Registered after the run starts, yet both enter events are still recorded, as the
        // two-entry check below shows.
        EventInterface.RegistEventListener(listener);
        LevelLogicData level = Sections.mCurrectCreateData;
        // The level holds two sections, but units exist only for the first one at this point.
        Assert.Equal(2, Sections.mTotalSectionTray);
        Assert.Single(Units.GetSectionUnitTrays());
        //镜头前沿离已建段落末端不到mFix_CreateDistance时建下一段
        for (int i = 0; i < 60 * 5 && Units.GetSectionUnitTrays().Count < 2; i++) Step(1);
        // The first section starts at 0.3w and is 1500 wide, and the next is built once the
        // camera's leading edge, CameraX + 0.5w, is within the create distance of 1000 from that
        // end, to within 20.
        Assert.InRange(CameraX + DisplayTool.mScreenWidth * 0.5f - (DisplayTool.mScreenWidth * 0.3f + 1500 - 1000), 0, 20);
        // Steps until the level end event arrives or 1200 steps pass.
        for (int i = 0; i < 60 * 20 && listener.mEnded.Count == 0; i++) Step(1);

        Assert.Equal(2, listener.mEntered.Count);
        // Sections are instantiated from the level's resource names in order, which gives the
        // (Clone) suffix.
        Assert.Equal(new List<string>() { level.mLevelResName[0] + "(Clone)", level.mLevelResName[1] + "(Clone)" }, listener.mEnteredRoots.ConvertAll(_r => _r.name));
        Assert.Equal(DisplayTool.mScreenWidth * 0.3f, listener.mEntered[0].mStartX);
        Assert.Equal(listener.mEntered[0].mStartX + 1500, listener.mEntered[1].mStartX);
        // The second section kept only the difficulty 1 generate, so its crystals sit at 100 and
        // 201.
        Assert.Equal(new List<float>() { 100, 201 }, UnitXs(listener.mEntered[1]));
        Assert.Contains(listener.mEntered[1].mSectionUnitMgr, Units.GetSectionUnitTrays());
        Assert.Equal(new List<LevelLogicData>() { level }, listener.mEnded);
        //镜头留在身后的段落结束并销毁
        Assert.Contains(listener.mEntered[0], listener.mLeft);
        // Unity's == reports the destroyed root as null.
        Assert.True(listener.mEnteredRoots[0] == null);
    }
}
