/*
 * Owns one service manager and one stage manager and drives both from the lifecycle hooks it
 * overrides. The constructor builds the services first and hands them to the stage manager. Awake
 * then finishes service setup, starts the services and opens the default stage, in that fixed
 * order. Each frame, Update advances services before stages, while FixedUpdate reaches only the
 * services. Subclasses register stages and services through the protected helpers.
 */
using UnityEngine;
using System;

public class GameManager : GameLaunchInterfaceFilter
{
    /// <summary>
    /// 服务管理器
    /// </summary>
    protected ServiceManager mServiceMgr;

    /// <summary>
    /// 舞台管理
    /// </summary>
    protected StatgeManager mStageMgr;

    /// <summary>
    /// 开启默认管理器
    /// </summary>
    public GameManager()
    {
        InitDefultRes();
    }

    /// <summary>
    /// 初始化基础属性
    /// </summary>
    private void InitDefultRes()
    {
        // Services are created and initialized first because StatgeManager.Init receives the
        // service manager.
        mServiceMgr = new ServiceManager();
        mServiceMgr.Init();

        mStageMgr = new StatgeManager();
        mStageMgr.Init(mServiceMgr);
    }

    protected void AddStaticStage(StaticStageBase _base)
    {
        mStageMgr.AddStaticStage(_base);
    }

    protected void AddLoadStage(LoadStageBase _base)
    {
        mStageMgr.AddLoadStage(_base);
    }

    protected void StartStage(string _name)
    {
        mStageMgr.StartFirstStage(_name);
    }
    protected void RegisterStage<T>(string _name) where T : class
    {
        Type mType = typeof(T);
        mStageMgr.RegisterStage(_name, mType);
    }

    protected void AddService(eServiceTable _Service)
    {
        mServiceMgr.AddService(_Service);
    }

    /// <summary>
    /// 初始化注入 基础项目
    /// </summary>
    public override void Initialize()
    {
        mServiceMgr.SpealInit();
        InitTools();

        base.Initialize();
    }
    /// <summary>
    /// 初始化注入 辅助工具
    /// </summary>
    void InitTools()
    {
        DisplayTool.Initialize();
    }

    /// <summary>
    /// 主刷新函数
    /// </summary>
    public override void Update()
    {
        // Within a frame, services always update before stages.
        mServiceMgr.Update();
        mStageMgr.Update();
    }


    public override void LateUpdate()
    {
    }

    /// <summary>
    /// Unity标准的主刷新
    /// </summary>
    public override void FixedUpdate()
    {
        mServiceMgr.FiexUpdate();
    }

    /// <summary>
    /// Unity生命周期开始
    /// 本类级别函数
    /// </summary>
    public sealed override void Awake()
    {
        // Sealed so the order stays fixed: special service setup and tools first, then starting
        // every service, then the default stage.
        Initialize();
        mServiceMgr.StartAllService();
        mStageMgr.InitDefultStage();
    }

    public override void Start() { }

    public override void OnEnable() { }

    public override void OnDisable() { }

    public override void OnDestroy() { }

    public override void OnApplicationQuit() { }

    public override void OnMouseEnter() { }

    public override void OnMouseOver() { }

    public override void OnMouseExit() { }

    public override void OnMouseDown() { }

    public override void OnMouseUp() { }

    public override void OnMouseDrag() { }

    public override void OnGUI() { }

    public override void OnApplicationFocus(bool isFocus)
    {
        // Focus changes are forwarded as a global event carrying the new flag; pause changes are
        // ignored.
        EventInterface.BroadCastEventGlobal(new Event_System_OnApplicationFocus() { isFocus = isFocus });
    }

    public override void OnApplicationPause(bool isPause)
    {
    }
}
