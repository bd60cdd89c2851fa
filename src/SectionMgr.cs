/*
 * Streams level sections along +X. CreatePrepareRes queues prefab names from level data (boss mode
 * picks random boss sections instead), and CreateNewstSetion instantiates the next one at
 * mOutLine, wraps it in a SectionTray and moves mOutLine on by its width. UpdateCamera, called
 * each frame by the camera module, destroys trays far off the left, spawns one when the right
 * screen edge nears mOutLine, tracks which tray holds the player, and broadcasts enter,
 * section-end and level-end events. mMapRoot, mGlobalData and mLevelDataMgr must be assigned
 * before Init. SectionTray parses a section prefab's named child layers; DemoUI is an OnGUI level
 * picker.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 基本管理关系
/// 物流车管理(根据挂点和关卡数据检查创建，先只管理独立物体还不牵扯群组已经建筑样式)
/// 1.0 将先前模拟出来数据配置到prefab上
/// 2.0 将SectionRootStamp前段数据转换成为SectionTray后端数据
/// 3.0 调试基本功能正常
/// 4.0 更换一个场景3部分层级样式，找到物流车效果
/// 5.0 参考原型建立枚举类的物流车
/// 
/// 5.1 建立准备物流车资源接口和使用接口
/// 5.2 建立前方区域和后方区域的概念，前方和后方除了公用原先的物流车同意计算和稳定处理
/// 5.2.1前方：根据地图行为直接通过ToMap和ToPariy直接进行物流车的传递
/// 
/// 5.3 建立一个后方管理器，实时管理物流车和群组管理
///
/// -------------------------数据定义---------------------------
/// 建筑样式：
/// 建筑层级的分类：
/// 前方物件层级：配置块和Other（发射器，旋转相关）
/// 地图物品层级：有障碍物和奖励做相关
/// </summary>
public class SectionMgr
{
    //层级------------
	public GameObject mMapRoot;                     //地图根节点
	/// <summary>
	/// Filled in Init; UpdateCamera reads the main player's X from it.
	/// </summary>
	public MHUnit mUnit;                            //角色管理节点句柄句柄
    public MHGlobalData mGlobalData;                //全局数据
    public LevelDataMgr mLevelDataMgr;              //关卡数据资源管理

    //准备数据
    protected GameObject mMainCameraPos;            //主摄像机位置
    /// <summary>
    /// Parent of every section; trays are placed by local X under it.
    /// </summary>
    protected GameObject mSectionRoot;              //所有关卡根节点（都用x正方向排序）
    private MapToUnitFactory mFactory;              //关联工厂实体类
    protected List<string> mPrepareResList;         //准备资源列表

    //物流车系统
    protected List<SectionTray> mSectionList;       //生成片段Prefab数据
    /// <summary>
    /// A tray is removed only once its X is below the left screen edge minus its own width minus
    /// this margin.
    /// </summary>
    protected float mFix_DestoryDistance = 100f;    //删除物流车节点保险距离
    /// <summary>
    /// A new section is created once the right screen edge comes within this distance of mOutLine.
    /// </summary>
    protected float mFix_CreateDistance = 1000f;    //增加物流车节点保险距离
    protected FlyModeMgr mFlyModeMgr;               //飞行模式管理器
    /// <summary>
    /// Kept apart from mSectionList, so clearing front sections leaves it alone; ClearCurrentMaps
    /// rebuilds it.
    /// </summary>
    public SectionTray mCommonSectionTray;          //公共组块（传送车相关，后方地图的摄像机逻辑使用）
    public CommonSectionMgr mCommonMgr;             //公共生成器

    /// <summary>
    /// null in guide mode; passed out with the level-end event.
    /// </summary>
    public LevelLogicData mCurrectCreateData;       //当前数据
    public eLevelSectionType mRunSectionType;       //当前区域数据
    /// <summary>
    /// In boss mode, random boss sections keep spawning until BossLevelEnd sets this.
    /// </summary>
    protected bool mIsBossLevelEnd;                 //boss关卡是否准备完毕
    /// <summary>
    /// The tray the player was last inside; a change triggers EnterNewSection.
    /// </summary>
    protected SectionTray mRunSection;              //运行区域


    /// <summary>
    /// Local X where the next section starts; BeginLoad sets it to 0.3 of the screen width.
    /// </summary>
    protected float mOutLine;                       //地图外边界线
    /// <summary>
    /// -1 in boss, guide and unhandled modes; in free and special modes, the number of names queued
    /// by CreatePrepareRes.
    /// </summary>
    public int mTotalSectionTray;                   //一次生成的最大数量
    /// <summary>
    /// Counts tray entries; reaching mTotalSectionTray ends a normal level.
    /// </summary>
    public int mPassSectionTray;                    //经过木块的数量
    
    /// <summary>
    /// Once true, UpdateCamera stops tracking the player's tray until StartNewLevel clears it.
    /// </summary>
    protected bool mIsSectionEnd;                   //是否关卡片段结束

    /// <summary>
    /// SetUP
    /// </summary>
	public MapToUnitFactory UnitFactory {get { return mFactory; }}
    /// <summary>
    /// The tray the player is currently in, or null between trays.
    /// </summary>
    public SectionTray runSection { get { return mRunSection; } }

	public void Init()
	{
        // The section root sits at world Z 500.
        mSectionRoot = new GameObject();
        mSectionRoot.name = "SectionSpace";
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mSectionRoot.SetGameObjectParent(mMapRoot.transform);
        mSectionRoot.transform.position = new Vector3(0,0,500);
        mSectionList = new List<SectionTray>();
        mPrepareResList = new List<string>();

        mMainCameraPos = mGlobalData.mCameraRoot;


        mFactory = new MapToUnitFactory();
        mFactory.Init(this);

        mTotalSectionTray = 0;
        mPassSectionTray = 0;
        mIsSectionEnd = false;

        mFlyModeMgr = new FlyModeMgr();
        mFlyModeMgr.Init();

        mCommonMgr = new CommonSectionMgr();
        //创建公用组块
        CreateCommonSection();
	}
    /// <summary>
    /// 清理前方地图数据
    /// </summary>
    public void ClearFrontMap()
    {
        // Destroys only the section trays and fly mode; the queue, counters and common tray stay.
        for (int index = 0; index < mSectionList.Count; index++)
        {
            SectionTray tray = mSectionList[index];
            tray.Destorty();
        }
        mSectionList.Clear();
        mFlyModeMgr.Destory();
    }
    /// <summary>
    /// 清理当前地图数据
    /// </summary>
	public void ClearCurrentMaps()
	{
		// A full reset: trays, queue, counters and fly mode are cleared, and the common tray is
		// destroyed and built again.
		for(int index = 0; index < mSectionList.Count; index++)
		{
			SectionTray tray = mSectionList[index];
            tray.Destorty();
		}
        mSectionList.Clear();
        mPrepareResList.Clear();
        mTotalSectionTray = 0;
        mPassSectionTray = 0;
        mFlyModeMgr.Destory();

        //清理公共地图
        mCommonSectionTray.Destorty();
        // Needs mCommonMgr, created in Init just before the first build.
        mCommonSectionTray = null;
        CreateCommonSection();
	}
    public void ClearCommonSectionObj()
    {
        mCommonSectionTray.ClearObjs();
    }
    /// <summary>
    /// 关卡按步骤进行
    /// </summary>
    public void StartCreateMap()
    {
        // The queue is filled before BeginLoad places the first section.
        CreatePrepareRes();
        BeginLoad();
    }
    /// <summary>
    /// 开始新的关卡
    /// </summary>
    public void StartNewLevel()
    {
        // Lets UpdateCamera resume section tracking and end detection.
        mIsSectionEnd = false;
    }
    public void BossLevelEnd()
    {
        mIsBossLevelEnd = true;
    }
    /// <summary>
    /// 功能方法
    /// </summary>
	protected void CreateCommonSection()
    {
        // Instantiates the shared section prefab at local origin, wraps it in a tray with a unit
        // tray, and registers that unit tray with MHUnit and the tray with the common manager.
        SectionRootStamp stamp = mLevelDataMgr.GetCommonSection();
        GameObject stampRoot = Object.Instantiate(stamp.gameObject) as GameObject;
        stampRoot.name = "CommonSetion";
        stampRoot.SetGameObjectParent(mSectionRoot.transform);
        SectionRootStamp rstamp = stampRoot.GetComponent<SectionRootStamp>();
        rstamp.gameObject.transform.localPosition = new Vector3(0,0);

        SectionTray ntray = new SectionTray();
        ntray.Init(rstamp);
        mCommonSectionTray = ntray;

        SectionUnitTray unitTray = new SectionUnitTray();
        unitTray.SetUP(mCommonSectionTray);
        mCommonSectionTray.mSectionUnitMgr = unitTray;

        mUnit.SetCommonSection(unitTray);

        mCommonMgr.SetSectionTray(mCommonSectionTray);
    }
    /// <summary>
    /// 设置成指引
    /// </summary>
    public void SetGuidePrepare()
    {
        // Guide mode never auto-spawns in UpdateCamera and has no end check; its sections come
        // only from CreateGuideSetion.
        mPrepareResList.Clear();
        mCurrectCreateData = null;
        mTotalSectionTray = -1;
        mRunSectionType = eLevelSectionType.GuideMode;
    }
    /// <summary>
    /// 设置游戏准备资源
    /// 有需求要改变的
    /// 
    /// 1.0 准备资源数据
    /// 2.0 设置模式
    /// 3.0 数据片段
    /// 
    /// </summary>
	protected void CreatePrepareRes()
	{
		// Branches on the level's section type; any type not handled falls to default, which logs
		// an error and sets the total to -1.
		mPrepareResList.Clear();
        mCurrectCreateData = mLevelDataMgr.RunCreateData;
         //计算当前关卡流程时间
        float distance = mLevelDataMgr.GetDistanceByLevelTime();
        mRunSectionType = mCurrectCreateData.mLevelSectionType;
        switch (mRunSectionType)
        {
            // Free and special modes both queue the level's names; special mode also starts the
            // fly effect.
            case eLevelSectionType.FreeMode:
                {
                    CreateNormalSection(distance,false);
                    mTotalSectionTray = mPrepareResList.Count;
                }
                break;
            case eLevelSectionType.SpecialMode:
                {
                    CreateNormalSection(distance, true);
                    mTotalSectionTray = mPrepareResList.Count;
                }
                break;
            case eLevelSectionType.BossMode:
                {
                    // Boss mode queues nothing: sections are drawn at random in CreateNewstSetion
                    // until BossLevelEnd.
                    SectionResStamp resStamp = mLevelDataMgr.GetCurrentResStamp();
                    StartFlyEffect(resStamp.mFlyEffects);
                    mIsBossLevelEnd = false;
                    mTotalSectionTray = -1;
                }
                break;
            default:
                {
                    Debug.LogError("暂时没有特殊关卡的资源");
                    mTotalSectionTray = -1;
                }
                break;
        }
	}
    /// <summary>
    /// Copies the level's resource names into the queue in order; GetOneSectionRes takes them from
    /// the front.
    /// </summary>
    protected void CreateNormalSection(float _totalDistance, bool _isFlyMode)
    {
        SectionResStamp resStamp = mLevelDataMgr.GetCurrentResStamp();
        LevelLogicData data = mLevelDataMgr.RunCreateData;
        if (_isFlyMode)
        {
            StartFlyEffect(resStamp.mFlyEffects);
        }
    	//直接生成剧情块
        for (int index = 0; index < data.mLevelResName.Count; index++)
        {
        	mPrepareResList.Add(data.mLevelResName[index]);
        }
    }
    protected void StartFlyEffect(GameObject _flyeffect)
    {
        // The effect instance goes under the map root and is handed to the fly mode manager.
        GameObject obj = Object.Instantiate(_flyeffect) as GameObject;
        obj.SetGameObjectParent(mMapRoot.transform);
        mFlyModeMgr.StartToFlyMode(obj);
    }
    /// <summary>
    /// 开始游戏场景建立操作
    /// </summary>
	private void BeginLoad()
    {
        // Only one section is created here; UpdateCamera adds the rest. Example: width 1000 puts
        // the first at local X 300.
        mOutLine = DisplayTool.mScreenWidth * 0.3f;
        CreateSectionTest();
        CreateNewstSetion();
    }
    /// <summary>
    /// 测试内容
    /// </summary>
    private void CreateSectionTest()
    {
        // Returns early when there is no test data.
        if (mGlobalData.mTestDatas == null || mGlobalData.mTestDatas.mSceneRoot == null)
        {
            return;
        }
        string[] t = mGlobalData.mTestDatas.mSceneRoot;
        if (t != null)
        {
            if (t.Length > 0)
            {
                for (int index = 0; index < t.Length; index++)
                {
                    // Inserting each name at index 0 in a forward loop puts them at the front in
                    // reverse order: ["a","b"] gives b, a, then the level's names.
                    mPrepareResList.Insert(0, t[index]);
                }
            }
        }
        // Cleared so the test scenes are queued only once.
        mGlobalData.mTestDatas.mSceneRoot = null;
        
    }
    /// <summary>
    /// 随机一个物流车资源
    /// </summary>
    /// <returns></returns>
    protected string GetOneSectionRes()
    {
        // FIFO. An empty string means the queue is empty, and CreateNewstSetion treats that as
        // nothing to create.
        if (mPrepareResList.Count <= 0)
        {
            return string.Empty;
        }
        string ret = mPrepareResList[0];
        mPrepareResList.RemoveAt(0);
        return ret;
    }
    /// <summary>
    /// 获取boss关卡信息
    /// </summary>
    /// <returns></returns>
    protected string GetOneBossSectionRes()
    {
        // Picks uniformly from the boss scene list for the current scene index; returns an empty
        // string if the list is null.
        LevelLogicData data = mLevelDataMgr.RunCreateData;
        List<string> list = mLevelDataMgr.GetSceneResName(eLevelSectionType.BossMode, data.mSceneIndex, data);
        if (list != null)
        {
            int atom = Random.Range(0, list.Count);
            string res = list[atom];
            return res;
        }
        return string.Empty;
    }
    /// <summary>
    /// 创建指引的关卡
    /// </summary>
    /// <param name="_State"></param>
    /// <param name="_CameraPos"></param>
    public void CreateGuideSetion(int _State, Vector3 _CameraPos)
    {
        SectionResStamp resStamp = mLevelDataMgr.GetCurrentResStamp();
        // _State is 1-based into the resource stamp's section list.
        GameObject sceneObj = resStamp.mSectionList[_State-1];
        
        GameObject obj = Object.Instantiate(sceneObj) as GameObject;
        
        obj.SetGameObjectParent(mSectionRoot.transform);
        obj.SetActive(true);
        SectionRootStamp rootStamp = obj.GetComponent<SectionRootStamp>();

        // Placed 1000 units right of the given camera X. mOutLine is not moved, so guide sections
        // sit outside the normal chain.
        float startX = _CameraPos.x + 1000;

        rootStamp.gameObject.transform.localPosition = new Vector3(startX, 0);
        
        SectionTray ncSetionTray = new SectionTray();
        ncSetionTray.Init(rootStamp);
        mSectionList.Add(ncSetionTray);
        ncSetionTray.mStartX = startX;
        ncSetionTray.mEndX = startX + rootStamp.mWidth;
        //在表现层中生成对的Unit，并添加表现逻辑
        SectionUnitTray unitTray = mFactory.SetUpSectionUnit(ncSetionTray);
    }
    /// <summary>
    /// 创建新木块
    /// </summary>
	protected void CreateNewstSetion()
    {
    	// In boss mode the name stays empty once the boss level has ended, so nothing more spawns.
    	string sceneRes = string.Empty;
        if (mRunSectionType == eLevelSectionType.BossMode)
        {
            if (!mIsBossLevelEnd)
            {
                sceneRes = GetOneBossSectionRes();
            }

        }
        else
        {
            sceneRes = GetOneSectionRes();
        }
    	
        // No name means no section; mOutLine stays where it is.
        if (sceneRes == string.Empty)
   		{
   			return;
   		}

   		GameObject sceneObj = mLevelDataMgr.GetSectionResByName(sceneRes);
		GameObject obj = Object.Instantiate(sceneObj) as GameObject;
        obj.SetGameObjectParent(mSectionRoot.transform);
        obj.SetActive(true);
        SectionRootStamp rootStamp = obj.GetComponent<SectionRootStamp>();
        //如果找不到这个物体，那长度统一加上1500
        if (rootStamp == null)
        {
            // Without a root stamp the space is still reserved: mOutLine moves by 1500 but no tray
            // is made for it.
            mOutLine += 1500;
            return;
        }
        //关键内容
        rootStamp.gameObject.transform.localPosition = new Vector3(mOutLine, 0);
        
        SectionTray ncSetionTray = new SectionTray();
        ncSetionTray.Init(rootStamp);
        mSectionList.Add(ncSetionTray);

        // Example: mOutLine 300 and width 2000 give a tray spanning 300 to 2300; the next section
        // starts at 2300.
        ncSetionTray.mStartX = mOutLine;
        mOutLine += rootStamp.mWidth;
        ncSetionTray.mEndX = mOutLine;
        //在表现层中生成对的Unit，并添加表现逻辑
        SectionUnitTray unitTray = mFactory.SetUpSectionUnit(ncSetionTray);

        // In non-boss modes, once the queue is empty the section just built is the last one, and
        // an end-line effect is attached at its end X.
        if (mRunSectionType != eLevelSectionType.BossMode && mPrepareResList.Count <= 0)
        {
            GameObject go = mGlobalData.mEftFactory.GetEffect(eEffectType.Border_EndLine, Vector3.zero);
            go.SetGameObjectParent(obj.transform);
            go.Set2DPos(ncSetionTray.mEndX, 0);

        }
    }
    /// <summary>
    /// 摄像机位置改变(前方用)
    /// </summary>
    public void UpdateCamera()
    {
        // The screen's left and right edges are taken as the camera X ± half the screen width.
        Vector3 pos = mMainCameraPos.transform.position;

        float out_NegativeX = pos.x - DisplayTool.mScreenWidth * 0.5f;
        float out_PositiveX = pos.x + DisplayTool.mScreenWidth * 0.5f;
        float PlayerX = mUnit.mainPlayer.mRoot.transform.position.x;
        //min
        SectionTray minTray = null;
        for (int index = 0; index < mSectionList.Count; index++)
        {
            SectionTray tray = mSectionList[index];
            SectionRootStamp stamp = tray.mSectionRootStamp;
            // Example: width 1000 and camera X 5000 give a left edge of 4500. A tray of width 2000
            // is removed once its X drops below 2400. SectionEnd runs first, so its end event is
            // sent even when the tray is removed this way.
            if (stamp.transform.position.x < out_NegativeX - stamp.mWidth - mFix_DestoryDistance)
            {
                tray.SectionEnd();
                tray.Destorty();
                // The index is stepped back so the element that shifts into this slot is not
                // skipped.
                mSectionList.RemoveAt(index);
                index--;
                
            }
            //刷新
            float ismiddle = (PlayerX - tray.mStartX) * (PlayerX - tray.mEndX);
            // The product is negative only when the player's X lies strictly between start and
            // end. Example: start 300, end 2300, player 1000 gives 700 × −1300 < 0. The first such
            // tray in list order wins.
            if (ismiddle < 0)
            {
                if (minTray == null)
                {
                    minTray = tray;
                }
            }
        }
        #region 物体片段运行逻辑
        // At most one section is created per frame. Example: right edge 5500 and mOutLine 6300
        // give 5500 > 5300, so one is created.
        if (mRunSectionType != eLevelSectionType.GuideMode)
        {
            if (out_PositiveX > mOutLine - mFix_CreateDistance)
            {
                CreateNewstSetion();
            }
        }
        if (!mIsSectionEnd)
        {
            if (minTray != null)
            {
                //刷新Section,每次进入就调用进入函数
                if (mRunSection == null || mRunSection != minTray)
                {
                    // Fires whenever the player moves into a different tray, including the first
                    // after being between trays.
                    EnterNewSection(minTray);
                }
                mRunSection = minTray;
            }
            else
            {
                // The player is not inside any tray: boss mode ends once BossLevelEnd was called,
                // and normal modes end once every counted tray has been entered.
                mRunSection = null;
                if (mRunSectionType == eLevelSectionType.BossMode)
                {
                    if (mIsBossLevelEnd)
                    {
                        mIsSectionEnd = true;
                    }
                }
                else if (mRunSectionType == eLevelSectionType.GuideMode)
                {

                }
                else
                {
                    // With -1 totals excluded by the branches above, this compares entries with
                    // the queued count. Entering the same pair of trays back and forth would count
                    // each entry.
                    if (mPassSectionTray >= mTotalSectionTray)
                    {
                        mIsSectionEnd = true;
                      
                        LevelEndEvent();
                    }
                }
            }
        }
        #endregion
        // The fly mode and common managers update every frame, even after the sections have ended.
        mFlyModeMgr.Update();

        mCommonMgr.Update(pos);
    }


    /// <summary>
    /// 关卡数据处理
    /// </summary>
    protected void LevelEndHandler()
    {
        //取消飞行操作
        mFlyModeMgr.EndToFlyMode();
        
    }
    
    /// <summary>
    /// 销毁
    /// </summary>
    public void Destory()
    {
        // Lists and managers are nulled, so the instance cannot be used again without another
        // Init.
        for (int index = 0; index < mSectionList.Count; index++)
        {
            mSectionList[index].Destorty();
        }
        mSectionList.Clear();
        mSectionList = null;

        mCommonSectionTray.Destorty();
        mCommonSectionTray = null;

        mFlyModeMgr.Destory();

        mPrepareResList.Clear();
        mPrepareResList = null;
        mFlyModeMgr = null;
        mFactory = null;
    }
    /// <summary>
    /// 进入一个新的小节
    /// </summary>
    protected void EnterNewSection(SectionTray _newSection)
    {
        // Counts the entry before broadcasting, so listeners see the updated pass count.
        mPassSectionTray++;
        EventInterface.BroadCastEvent(new Event_Game_EnterNewSection()
        {
            mNewSection = _newSection
        });
    }
    public void LevelEndEvent()
    {
        // Ends fly mode, marks every live tray ended (trays already ended skip their event),
        // broadcasts the level end with its data, then rolls boss level data.
        LevelEndHandler();
        for (int index = 0; index < mSectionList.Count; index++)
        {
            mSectionList[index].SectionEnd();
        }
        EventInterface.BroadCastEvent(new Event_Game_LevelEnd()
        {
            mEndCreateData = mCurrectCreateData
        });
        LevelEndRollData();
    }

    /// <summary>
    /// 处理玩家表现和数据的问题
    /// </summary>
    protected void LevelEndRollData()
    {
        // Only boss levels advance the level count data.
        if (mCurrectCreateData.mLevelSectionType == eLevelSectionType.BossMode)
        {
            mLevelDataMgr.RollToNextLevelCountData();
        }
    }
}

/// <summary>
/// 物流车---物块
/// 
/// 一个物流查是物流车的最基本块，他的数据来源于工程文件的分析
/// </summary>
public class SectionTray
{
    public SectionUnitTray mSectionUnitMgr;
    public SectionRootStamp mSectionRootStamp;
    public GameObject mOther;
    public GameObject mConfigLayer;
    public GameObject mSideLayer;
    /// <summary>
    /// mStartX and mEndX are set by SectionMgr and used for the player containment test.
    /// </summary>
    public float mStartX;
    public float mEndX;
    public List<GroupTray> mGroupList;
    public GenerateTray mFiexdGenerate;
    public GroupTray mSideGroup;

    /// <summary>
    /// Set on the first SectionEnd so the section-end event is broadcast at most once.
    /// </summary>
    protected bool mIsStatistics;
    public SectionTray()
    { }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(SectionRootStamp _root)
    {
        // The prefab must have children named FixedLayer (with an Other child) and ConfigLayer;
        // SideLayer is optional.
        mSectionRootStamp = _root;
        GameObject fiexLayer = mSectionRootStamp.gameObject.FindScriptInChild<Transform>("FixedLayer").gameObject;
        mOther = fiexLayer.FindScriptInChild<Transform>("Other").gameObject;
        mConfigLayer = mSectionRootStamp.gameObject.FindScriptInChild<Transform>("ConfigLayer").gameObject;
        Transform tra = mSectionRootStamp.gameObject.FindScriptInChild<Transform>("SideLayer");
        if (tra != null)
        {
            mSideLayer = tra.gameObject;
        }
        Analysis(mConfigLayer);
        AnalysisSide(mSideLayer);

        // A GenerateStamp is added to the Other object at runtime and parsed into the fixed
        // generator.
        GenerateStamp gs = mOther.AddComponent<GenerateStamp>();
        mFiexdGenerate = new GenerateTray();
        mFiexdGenerate.Init(gs);
        mFiexdGenerate.GenerateInfo();

        mIsStatistics = false;
    }

    /// <summary>
    /// 分析GroupRootStamp
    /// </summary>
    /// <param name="_root"></param>
    private void Analysis(GameObject _root)
    {
        // Each direct child of ConfigLayer that has a GroupRootStamp becomes a group; other
        // children are logged and skipped.
        mGroupList = new List<GroupTray>();
        for (int index = 0; index < _root.transform.childCount; index++)
        {
            GameObject obj = _root.transform.GetChild(index).gameObject;
            GroupRootStamp groupStamp = obj.GetComponent<GroupRootStamp>();
            if (groupStamp != null)
            {
                GroupTray tray = new GroupTray();
                tray.Init(groupStamp);
                mGroupList.Add(tray);
            }
            else
            {
                Debug.LogError("出现无效组数据:" + obj.name);
            }
        }
    }
    /// <summary>
    /// Only the first child of SideLayer is used; a missing or empty layer leaves mSideGroup null.
    /// </summary>
    private void AnalysisSide(GameObject _root)
    {
        if (_root == null)
        {
            return;
        }
        if (_root.transform.childCount <= 0)
        {
            return;
        }
        GameObject obj = _root.transform.GetChild(0).gameObject;
        GroupRootStamp groupStamp = obj.GetComponent<GroupRootStamp>();
        if (groupStamp != null)
        {
            GroupTray tray = new GroupTray();
            tray.Init(groupStamp);
            mSideGroup = tray;
        }
        else
        {
            Debug.LogError("出现无效组数据:" + obj.name);
        }
    }
    /// <summary>
    /// 结束小节
    /// </summary>
    public void SectionEnd()
    {
        // Repeat calls return here, because LevelEndEvent and tray removal can both end the same
        // tray.
        if (mIsStatistics)
        {
            return;
        }
        mIsStatistics = true;
        EventInterface.BroadCastEvent(new Event_Game_SectionEnd()
        {
            mSection = this
        });
    }
    /// <summary>
    /// 删除数据
    /// </summary>
    public void ClearObjs()
    {
        // Delegates to the unit manager, which must already be set.
        mSectionUnitMgr.ClearObjs();
    }
    /// <summary>
    /// 删除操作
    /// </summary>
    public void Destorty()
    {
        // Groups, the generator and the unit manager are torn down before the root GameObject is
        // destroyed.
        for (int index = 0; index < mGroupList.Count; index++)
        {
            mGroupList[index].Destory();
        }
        mGroupList.Clear();
        

        mFiexdGenerate.Destory();
        mFiexdGenerate = null;
        
        mSectionUnitMgr.Destory();
        
        Object.Destroy(mSectionRootStamp.gameObject);
        mSectionRootStamp = null;
        mSectionUnitMgr = null;
        mSideLayer = null;
    }
}

/// <summary>
/// 临时的类型关卡切换显示
/// </summary>
public class DemoUI : MonoBehaviour
{
    public bool mIsShowBtn;
    public LevelBack mLevelBack;
    /// <summary>
    /// Kept in the range 1 to 11 by the arrow buttons.
    /// </summary>
    private int mLevel = 1;
	// Use this for initialization
	void Start () {
        mIsShowBtn = true;
	}

    // Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Draws three square buttons, each 5% of the screen width, in the bottom-left row: "&lt;-" at
    /// x 0, the level number at one width, "-&gt;" at two widths. Example: a 1000×600 screen gives
    /// 50-pixel buttons at y 550.
    /// </summary>
    void OnGUI()
    {
        float width = UnityEngine.Screen.width * 0.05f;
        float height = UnityEngine.Screen.width * 0.05f;
        float startX = 0;
        float startY = UnityEngine.Screen.height - height;
        if (mIsShowBtn)
        {
            if (GUI.Button(new Rect(startX, startY, width, height), "<-"))
            {
                // Clamped so the level never drops below 1.
                mLevel--;
                if (mLevel < 1)
                {
                    mLevel = 1;
                }
            }

            if (GUI.Button(new Rect(startX + width * 2, startY, width, height), "->"))
            {
                // Clamped so the level never exceeds 11.
                mLevel++;
                if (mLevel > 11)
                {
                    mLevel = 11;
                }
            }

            if (GUI.Button(new Rect(startX + width, startY, width, height), string.Empty + mLevel))
            {
                // Clicking the number reports the chosen level through the delegate, if one is
                // assigned.
                if (mLevelBack != null)
                {
                    mLevelBack(mLevel);
                }
            }
        }

       
    }
}
