/*
 * Runs the guided opening level. Start fetches the main UI, and on a later frame it places the
 * camera and the player pair off to the left. It then starts an automatic flight with input turned
 * off, sets the life and energy caps and clears the load smoke. Initialize must come before Start,
 * because it fetches the module handlers and registers the event listeners. After that the class
 * reacts to events: player death and guide end start the load smoke, a load-end state of -1
 * replays the guide, a state of 1 switches to the Prepare stage, and damage shakes the camera.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 引导逻辑插件
/// </summary>
public class GLP_GuideHandler : GameLP
{
    //全局数据
    public MHGlobalData mGlobalData;

    //主角
    public MHUnit mUnit;

    //地图
    public MHMap mMap;

    //主摄像机移动
    public MHCameraMove mCameraMove;

    //UI管理器
    public MHUIMgr mUIMgr;

    //技能管理器
    public MHSkillMgr mSkillMgr;

    //关卡数据
    protected LevelPreData mLevelPreData;

    //关卡管理
    public LevelDataMgr mLevelDataMgr;

    //主UI
    protected UI_Game_MainUI mMainUI;

    //新手前奏引导管理器
    protected GuideMgr mGuideMgr;

    public GLP_GuideHandler()
        : base("GLP_GuideHandler")
    {

    }

    //初始化数据
    protected void InitializeData()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();

        // 先注册事件
        EventInterface.RegistEventListener(this);
        EventInterface.RegistEventListenerGlobal(this);

        mLevelPreData = mGlobalData.mLevelPreData;

        mLevelDataMgr = new LevelDataMgr();
        mLevelDataMgr.Initialize(mLevelPreData);

        mGuideMgr = new GuideMgr();
        mGuideMgr.Init();

    }

    //开始消除效果，免得切换场景时动作太突兀
    private void DelayStart(TimeTick _tt)
    {
        // Start passes this to TimeInterface.AddFrame, so it runs after StartGame has cached
        // mMainUI, which is used below. The tick is flagged as ended before any setup.
        _tt.mEnd = true;

        mUnit.CreatePre();
        mMap.ReCreateFarMaps();
        mCameraMove.CreatePre();

        StartFirstGame();
       
        //血量初始化
        PairData mData = mUnit.mainPlayer.mPairData;
        // The pair is capped at 3 lives and 100 energy, and both values are set before ResetData
        // is called.
        mData.mMaxLife = 3;
        mData.mEnergyMax = 100;
        mUnit.mainPlayer.ResetData();

        mMainUI.SetEntiretyToUp();

        mGlobalData.mLoadSmoke.BackOff();

        mCameraMove.SetLimitLineMode(true);
    }

    //游戏引导1
    private void StartFirstGame()
    {
        // SetOrgPos first moves the camera to x -500 and keeps the player's offset. The pair is
        // then put one screen width left of the camera at y 0. For example, camera x -500 and a
        // 1920 wide screen give x -2420, so the pair flies into view.
        SetOrgPos();
        Vector3 mCameraPos = mCameraMove.CameraPos;
        Vector3 mPairPos = mUnit.mainPlayer.mRoot.transform.position;

        Vector3 mBeginPairPos = new Vector3(mCameraPos.x - DisplayTool.mScreenWidth * 1.0f, 0, mPairPos.z);

        Vector3 farAnchorPos = mCameraMove.GetFarAnchorPos();

        // The root and both the man and woman roots get the same position.
        mUnit.mainPlayer.mRoot.transform.position = mBeginPairPos;
        mUnit.mainPlayer.mManPlayer.mRoot.transform.position = mBeginPairPos;
        mUnit.mainPlayer.mWomanPlayer.mRoot.transform.position = mBeginPairPos;

        mCameraMove.Reset();
        mCameraMove.StartRunMode(2);

        mUnit.StartMainGame();
        // Input stays off during this intro flight. SetOrgPos turned the trail on, and it is
        // turned off again at the end.
        mUnit.SetCanOperation(false);

        // 主角开始飞行
        SpritePair Player = mUnit.mainPlayer;
        mCameraMove.SetMoveSelf();
        Player.mPairMove.ResetRotate();
        Player.StartToMove();
        Player.mStateMachine.StartToNormalFly();
        Player.mIsDead = false;
        Player.mPairEffect.SetTrailEnable(false);
    }

    //设置主角初始坐标
    protected void SetOrgPos()
    {
        SpritePair mMainplayer = mUnit.mainPlayer;
        // Keeps the horizontal offset between camera and player. Camera x 300 and player x 100
        // give 200, so after the camera moves to x -500 the player goes to x -700, with y 0 and
        // its z kept.
        float mPlayerX = mCameraMove.CameraPos.x - mMainplayer.mRoot.transform.position.x;

        Vector3 mCameraPos = mCameraMove.CameraPos;
        mCameraPos.x = -500;
        mCameraPos.y = 0;
        mCameraMove.CameraPos = mCameraPos;

        Vector3 mPairPos = mMainplayer.mRoot.transform.position;
        Vector3 mDistancePos = new Vector3(mCameraPos.x - mPlayerX, 0, mPairPos.z);
        mMainplayer.mRoot.transform.position = mDistancePos;

        mMainplayer.mManPlayer.mRoot.transform.position = mDistancePos;
        mMainplayer.mWomanPlayer.mRoot.transform.position = mDistancePos;

        mMainplayer.mPairEffect.SetTrailEnable(true);
    }


    //开始游戏
    protected void StartGame()
    {
        // Caches the main UI that DelayStart and GameStartEvent use later.
        mMainUI = mUIMgr.GetUI(eUIType.Game_MainUI) as UI_Game_MainUI;
        mGlobalData.mFlyItemSystem.SetMoudleRes();
    }

    //重新开始游戏 重打
    private void ReStartGame()
    {
        // Uses the same flight setup as StartFirstGame but leaves the pair at its SetOrgPos spot,
        // uses run mode 1, and does not change input or the normal-fly state. The broadcast asks
        // listeners to reset with the score cleared.
        SetOrgPos();

        mCameraMove.Reset();
        mCameraMove.StartRunMode(1);

        mUnit.StartMainGame();

        SpritePair Player = mUnit.mainPlayer;
        mCameraMove.SetMoveSelf();
        Player.mPairMove.ResetRotate();
        Player.StartToMove();
        Player.mIsDead = false;

        EventInterface.BroadCastEvent(new Event_Game_StartToReset () { mIsClearSocre = true });
    }

    /// <summary>
    /// 主角死亡
    /// </summary>
    /// <param name="_dead"></param>
    [EventMethod(0)]
    protected void PlayerDeadEvent(Event_PairState_DeadFront _dead)
    {
        mGlobalData.mLoadSmoke.Start();
    }

    /// <summary>
    /// 返回UI中间
    /// </summary>
    /// <param name="_Return"></param>
    [EventMethod(0)]
    protected void GameReturnUIEvent(Event_UI_GameReturn _Return)
    {
        mGlobalData.mLoadSmoke.MidStart();
    }

    /// <summary>
    /// 白色转场
    /// </summary>
    /// <param name="_loadEnd"></param>
    [EventMethod(0)]
    protected void GuideEnd(Event_Guide_End _loadEnd)    
    {
        mGlobalData.mLoadSmoke.Start();
    }

    /// <summary>
    /// 01 重新开始游戏
    /// 02 切换到准备界面
    /// </summary>
    /// <param name="_loadEnd"></param>
    [EventMethod(0)]
    protected void GameStartEvent(GEvent_LoadGame_End _loadEnd)
    {
        // A state of -1 replays the guide: free flight ends, the UI moves down, the run restarts
        // and the guide manager starts again. A state of 1 replaces the stage with Prepare, and
        // any other state is ignored.
        if (_loadEnd.mState == -1)
        {
            mUnit.mainPlayer.EndFreeFly();
            mMainUI.StartToGoDownEntirety();
            ReStartGame();
            mGuideMgr.Start();
        }
        else if (_loadEnd.mState == 1)
        {
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Prepare.ToString());
        }
        
    }

    /// <summary>
    /// 主角受伤
    /// </summary>
    /// <param name="_trigger"></param>
    [EventMethod(0)]
    protected void PlayerHurtEvent(Event_State_HpChange _trigger)
    {
        // Only a negative change, meaning damage, shakes the camera and calls HpChange(1).
        if (_trigger.mHpChange < 0)
        {
            mCameraMove.StartToShake();
            mUnit.mainPlayer.mPairData.HpChange(1);
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        InitializeData();
    }

    public override void Start()
    {
        base.Start();

        StartGame();

        // Deferred so the scene setup in DelayStart runs on a frame after Start.
        TimeInterface.AddFrame(DelayStart);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        base.Destory();

        // 注销事件
        EventInterface.UnRegistEventListener(this);
        // Both the local and the global listener are removed, matching the two registrations in
        // InitializeData.
        EventInterface.UnRegistEventListenerGlobal(this);

        mGlobalData = null;
        mUnit = null;
        mMap = null;
        mUIMgr = null;
        mCameraMove = null;
        mSkillMgr = null;
        mMainUI = null;

        mLevelPreData = null;

        // mGuideMgr is destroyed before its reference is dropped.
        mGuideMgr.Destory();
        mGuideMgr = null;
    }

    public override void Update()
    {
        base.Update();

    }
}
