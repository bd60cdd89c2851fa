/*
 * Builds the map root object and owns the two map layer managers, FarSpaceMgr and SectionMgr. Both
 * managers share that root and the global data. Initialize creates the root and both managers.
 * Start then gives both managers the same level data manager, chosen by guide mode, and only after
 * that calls Init on each. The public methods pass clear and rebuild requests on to the managers.
 * Destory tears down both managers first and then the root.
 */
using UnityEngine;

//这个不需要关连业务，所以扩展的时候要注意
public class MHMap : ModuleHandlerBase
{
    //战场层级：在下层，这边负责切换逻辑
    //远景层级：在上层
    //单位层级：最上层

    //战场UseCase状态切换：说明 一个状态切换由一个单位进行维护，战场单位，战场层级，远景层级之间不允许随意切换
    //战场层级需要做loading 时间，可以通过战场数据表的时间来设计readyToGo 的时间，进入下一个战场的使用的是远景层级的数据

    //加载阶段 （开场的时候先释放数据，加载数据，然后备战；从下个场景的加载可以不需要这步）
    //-》加载后的reday
    //-》正式开始
    //-》退出当前场景，释放资源
    //-》下一个场景的加载



    private MHGlobalData mGlobalData;
    private LoadResCache mCache;
    //---------------------------------

    private bool mIsStart;

    /// <summary>
    /// Parent of every map layer: created in Initialize under the display root, handed to both
    /// managers and destroyed in Destory.
    /// </summary>
    public GameObject mMapRoot;

    private FarSpaceMgr mFarSpacemgr;

    public FarSpaceMgr FarSpacemgr
    {
        get { return mFarSpacemgr; }
    }

    private SectionMgr mSecrtionMgr;
    public SectionMgr SecrtionMgr
    {
        get { return mSecrtionMgr; }
    }

    public void PrepareMainGame()
    {

    }
    //重新需要关卡
    public void ReCreateFarMaps()
    {
        // Clearing comes before creating, so the far layer is rebuilt from an empty state.
        mFarSpacemgr.ClearFarMap();
        mFarSpacemgr.CreateFarObjects();
    }
    //清下一个层级
    public void ClearNearMaps()
    {
        mSecrtionMgr.ClearCurrentMaps();
    }

    /// <summary>
    /// The same clear-then-create order as ReCreateFarMaps, applied to the section layer.
    /// </summary>
    public void ReCreateSectionObjs()
    {
        mSecrtionMgr.ClearCurrentMaps();
        mSecrtionMgr.StartCreateMap();
    }

    public void StartNewLevel()
    {
        mSecrtionMgr.StartNewLevel();
    }

    public void StartMainGame()
    {
        mIsStart = true;
    }
    /// <summary>
    /// Runs every frame from Initialize onward, but returns at once until StartMainGame sets
    /// mIsStart.
    /// </summary>
    private void Update(TimeTick _tt)
    {
        if (!mIsStart)
        {
            return;
        }
    }
    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        TimeInterface.AddFrame(Update);
        EventInterface.RegistEventListener(this);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mMapRoot = new GameObject();
        mMapRoot.name = "Maps";
        ToolsEx.SetGameObjectParent(mMapRoot, mGlobalData.mDisplayRoot.transform);
        mMapRoot.transform.position = new Vector3(0f, 0f, 500f);
        mIsStart = false;

        //初始化远天层级
        mFarSpacemgr = new FarSpaceMgr();
        // Both managers get the same root and global data here, but they are not usable until
        // Start has assigned level data and called Init.
        mFarSpacemgr.mMapRoot = mMapRoot;
        mFarSpacemgr.mGlobalData = mGlobalData;

        //初始化近天层级
        mSecrtionMgr = new SectionMgr();
        mSecrtionMgr.mMapRoot = mMapRoot;
        mSecrtionMgr.mGlobalData = mGlobalData;
    }
    public override void Start()
    {
        base.Start();
        mCache = ToolInterface.GetCurretResCahce();
        MHGame mhGame = ToolInterface.GetMoudleHandler<MHGame>();
        //数据初始化处理

        //设置远天和近天的关卡数据

        MHGlobalData g = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // Single guide mode takes level data from the guide process and every other mode from the
        // normal game process; both managers always receive the same instance.
        if (g.mLevelPreData.mGuideMode == eGuideType.Single)
        {
            mFarSpacemgr.mLevelDataMgr = mhGame.mGLP_Guide.mLevelDataMgr;
            mSecrtionMgr.mLevelDataMgr = mhGame.mGLP_Guide.mLevelDataMgr;
        }
        else
        {
            mFarSpacemgr.mLevelDataMgr = mhGame.mGLP_GameProcess.mLevelDataMgr;
            mSecrtionMgr.mLevelDataMgr = mhGame.mGLP_GameProcess.mLevelDataMgr;
        }

        // Init has to follow the level data assignment above, since each manager already holds
        // mLevelDataMgr when it initialises.
        mFarSpacemgr.Init();
        mSecrtionMgr.Init();

        mSecrtionMgr.mLevelDataMgr.TestCopy();
    }
    public override void Destory()
    {
        base.Destory();

        // The managers are destroyed and nulled before the root is destroyed; after this, any
        // public method here that touches a manager throws NullReferenceException.
        mFarSpacemgr.Destory();
        mSecrtionMgr.Destory();

        mFarSpacemgr = null;
        mSecrtionMgr = null;
        MonoBehaviour.Destroy(mMapRoot);
        EventInterface.UnRegistEventListener(this);
    }
}
