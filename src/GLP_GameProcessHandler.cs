/*
 * Runs one level session from loading to exit. Initialize fetches the module handlers, registers
 * for events and builds the level data. Start then polls each frame until the first section's
 * resources are loaded, and afterwards arranges the player and camera and starts the music.
 * Transitions such as game start, level end, death, revive and exit each create a LogicStream and
 * start it with a callback to run when it finishes. Update advances the stream held in
 * mLogicStreamHandler until mIsDone, then destroys it. Events from the load smoke, player state
 * and boss death drive these transitions.
 */
using System;
using UnityEngine;

public class GLP_GameProcessHandler : GameLP
{
    #region 模块引用

    /// <summary>
    /// Module handlers are filled by InitializeData and set to null in Destory.
    /// </summary>
    public MHGlobalData mGlobalData;
    public MHUnit mUnit;
    public MHMap mMap;
    public MHUIMgr mUIMgr;
    public MHCameraMove mCameraMove;
    public MHSkillMgr mSkillMgr;

    #endregion 模块引用

    /// <summary>
    /// Looked up in StartGame, so it stays null until the first section's resources have loaded.
    /// </summary>
    protected UI_Game_MainUI mMainUI;
    protected LevelPreData mLevelPreData;

    /// <summary>
    /// Set to Gaming in InitializeData; nothing else in this class changes it.
    /// </summary>
    public eGameProcessState mRunState;
    public LevelDataMgr mLevelDataMgr;
    /// <summary>
    /// Holds the transition that is running. Each transition method overwrites it, and Update drops
    /// it once it reports mIsDone.
    /// </summary>
    protected LogicStreamBase mLogicStreamHandler;

    /// <summary>
    /// Read by NextShowEnd after the level-end stream. When it is true, the flag is cleared and the
    /// load smoke is started instead of moving on to the next level.
    /// </summary>
    public bool mIsForceQuite;

    /// <summary>
    /// Created only when the pre-data carries a positive guide index. While it is null,
    /// GameStartEvent skips the guide and runs the start stream directly.
    /// </summary>
    public GuideMutMgr mGuideMutMgr;

    public GLP_GameProcessHandler()
        : base("GLP_LevelMgrHandler")
    {
    }

    #region Logic

    /// <summary>
    /// Initialize calls this before Start queues FirstresLoad, which reads mLevelDataMgr. Every
    /// later step uses the handlers fetched here.
    /// </summary>
    protected void InitializeData()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();

        // Both registrations are needed for the EventMethod handlers below to receive events;
        // Destory removes both.
        EventInterface.RegistEventListener(this);
        EventInterface.RegistEventListenerGlobal(this);

        mLevelPreData = mGlobalData.mLevelPreData;

        mRunState = eGameProcessState.Gaming;

        mLevelDataMgr = new LevelDataMgr();
        mLevelDataMgr.Initialize(mLevelPreData);

        if (mLevelPreData.mNewGuideIndex > 0)
        {
            mGuideMutMgr = new GuideMutMgr();
        }
    }

    protected void StartGame()
    {
        // Runs only after the first section's resources are loaded, so the main UI and the
        // fly-item resources can be used. The guide is also initialised here rather than in
        // InitializeData.
        mMainUI = mUIMgr.GetUI(eUIType.Game_MainUI) as UI_Game_MainUI;
        mGlobalData.mFlyItemSystem.SetMoudleRes();

        if (mGuideMutMgr != null)
        {
            mGuideMutMgr.Init(mLevelPreData.mNewGuideIndex);
        }
    }

    /// <summary>
    /// Frame callback queued by Start. It leaves mEnd unset until the level data reports the first
    /// section's resources as loaded. It then ends its tick, starts the game and queues DelayStart
    /// as a separate frame callback.
    /// </summary>
    private void FirstresLoad(TimeTick _tt)
    {
        MHGlobalRes goble = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();

        if (mLevelDataMgr.mIsFirstSectionResLoad)
        {
            _tt.mEnd = true;
            StartGame();
            TimeInterface.AddFrame(DelayStart);
        }
    }

    private void DelayStart(TimeTick _tt)
    {
        // One-shot callback. It builds the pre-created objects and runs the opening fly-in, then
        // applies the level bonuses to the main pair and resets it.
        _tt.mEnd = true;
        PreCreate();
        StartFirstGame();

        PairData paData = mUnit.mainPlayer.mPairData;
        // Example: an mADDHp of 2 gives a max life of 5.
        paData.mMaxLife = 3 + mLevelPreData.mADDHp;
        // Example: an mADDMp of 0.5 gives an energy max of 100 + 50 = 150.
        paData.mEnergyMax = (float)(100 + 100 * mLevelPreData.mADDMp);
        mUnit.mainPlayer.ResetData();

        mSkillMgr.AddRandomSkill(mLevelPreData.mRandomSkill);
        mMainUI.SetEntiretyToUp();

        // The load smoke backs off and the music starts only after the scene is arranged.
        mGlobalData.mLoadSmoke.BackOff();
        PlayBackSound();
    }

    public void StopBackSound()
    {
        mGlobalData.mSoundMgr.DeleteBGM();
    }

    public void PlayBackSoundWind()
    {
        mGlobalData.mSoundMgr.PlayBGM(eSoundPlay.music_wind.ToString());
    }

    public void PlayBackSound()
    {
        // The track comes from the run-time level data. Boss sections use the boss track;
        // otherwise scene indexes 1 to 3 pick music_a1 to music_a3, and any other index leaves
        // soundname empty.
        LevelLogicData levelData = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData;
        int currectlevelIndex = levelData.mSceneIndex;

        string soundname = string.Empty;

        if ((eLevelSectionType)levelData.mLevelSectionType == eLevelSectionType.BossMode)
        {
            soundname = eSoundPlay.music_boss.ToString();
        }
        else
        {
            switch (currectlevelIndex)
            {
                case 1:
                    {
                        soundname = eSoundPlay.music_a1.ToString();
                        break;
                    }
                case 2:
                    {
                        soundname = eSoundPlay.music_a2.ToString();
                        break;
                    }
                case 3:
                    {
                        soundname = eSoundPlay.music_a3.ToString();
                        break;
                    }
            }
        }

        mGlobalData.mSoundMgr.PlayBGM(soundname);
    }

    protected void PreCreate()
    {
        mUnit.CreatePre();
        mMap.ReCreateFarMaps();
        mCameraMove.CreatePre();
    }

    /// <summary>
    /// Opening fly-in. After SetOrgPos, the pair root and the man and woman roots move to one
    /// screen width left of the camera at y 0, keeping z. The camera then starts run mode 2, player
    /// control is disabled and the pair begins free flight with its trail off.
    /// </summary>
    private void StartFirstGame()
    {
        SetOrgPos();

        Vector3 cameraPos = mCameraMove.CameraPos;
        Vector3 playerPos = mUnit.mainPlayer.mRoot.transform.position;
        // Example: with the camera at x -500 and a screen width of 1000, the pair starts at x
        // -1500.
        Vector3 pos = new Vector3(cameraPos.x - DisplayTool.mScreenWidth * 1f, 0f, playerPos.z);
        Vector3 anchorPos = mCameraMove.GetFarAnchorPos();

        mUnit.mainPlayer.mRoot.transform.position = pos;
        mUnit.mainPlayer.mManPlayer.mRoot.transform.position = pos;
        mUnit.mainPlayer.mWomanPlayer.mRoot.transform.position = pos;
        mCameraMove.Reset();
        mCameraMove.StartRunMode(2);
        mUnit.StartMainGame();
        mUnit.SetCanOperation(false);

        SpritePair Pair = mUnit.mainPlayer;
        mCameraMove.SetMoveSelf();
        Pair.mPairMove.ResetRotate();
        Pair.StartToMove();

        Pair.mStateMachine.StartToFreeFly();
        Pair.mIsDead = false;
        Pair.mPairEffect.SetTrailEnable(false);
    }

    /// <summary>
    /// Shared by the first start and by revive. Positions and the camera (run mode 1) are reset and
    /// the main game restarts. The reset event is then broadcast, and GLP_GeneralHandler clears
    /// scores only when _ClearScore is true.
    /// </summary>
    private void ReStartGame(bool _ClearScore)
    {
        SetOrgPos();
        ResetData();
        mUnit.StartMainGame();

        SpritePair Pair = mUnit.mainPlayer;
        mCameraMove.SetMoveSelf();
        Pair.mPairMove.ResetRotate();
        Pair.StartToMove();
        Pair.mIsDead = false;

        // Broadcast before GameStartSection, so reset listeners run before Event_Game_LevelStart
        // is sent.
        EventInterface.BroadCastEvent(new Event_Game_StartToReset() { mIsClearSocre = _ClearScore });

        GameStartSection();
    }

    /// <summary>
    /// Callback of the game-start stream; the first start clears scores, unlike GameRevive.
    /// </summary>
    protected void GameToFirstStart()
    {
        mMap.ReCreateSectionObjs();
        ReStartGame(true);
    }

    /// <summary>
    /// Starts the next level in the map and sets the camera speed level by section type: 3 for
    /// boss, 2 for special and 1 otherwise, each with the section's difficulty. The closing
    /// Event_Game_LevelStart makes GLP_GeneralHandler begin fresh per-level statistics.
    /// </summary>
    protected void GameStartSection()
    {
        mMap.StartNewLevel();

        eLevelSectionType curretLevelmodel = (eLevelSectionType)mMap.SecrtionMgr.mCurrectCreateData.mLevelSectionType;
        int curretDiff = mMap.SecrtionMgr.mCurrectCreateData.mDifficulty;

        switch (curretLevelmodel)
        {
            case eLevelSectionType.BossMode:
                {
                    mCameraMove.SetSpeedLevel(3, curretDiff);
                    break;
                }
            case eLevelSectionType.SpecialMode:
                {
                    mCameraMove.SetSpeedLevel(2, curretDiff);
                    break;
                }
            default:
                {
                    mCameraMove.SetSpeedLevel(1, curretDiff);
                    break;
                }
        }

        Event_Game_LevelStart sectionStart = new Event_Game_LevelStart();
        EventInterface.BroadCastEvent(sectionStart);
    }

    /// <summary>
    /// Moves the camera to x -500, y 0 and keeps the pair at the same horizontal offset behind it.
    /// Example: a camera at x 300 and a player at x 100 give an offset of 200, so the pair lands at
    /// x -700 with y 0 and z unchanged.
    /// </summary>
    protected void SetOrgPos()
    {
        SpritePair Pair = mUnit.mainPlayer;
        // The offset is measured before the camera moves; computed afterwards it would be wrong.
        float _PlayerCameraDis = mCameraMove.CameraPos.x - Pair.mRoot.transform.position.x;
        Vector3 cameP = mCameraMove.CameraPos;
        cameP.x = -500;
        cameP.y = 0;

        mCameraMove.CameraPos = cameP;
        Vector3 mainP = Pair.mRoot.transform.position;
        Vector3 pos = new Vector3(cameP.x - _PlayerCameraDis, 0, mainP.z);
        Pair.mRoot.transform.position = pos;
        Pair.mManPlayer.mRoot.transform.position = pos;
        Pair.mWomanPlayer.mRoot.transform.position = pos;
        // The trail is enabled here; StartFirstGame turns it off again right after.
        Pair.mPairEffect.SetTrailEnable(true);
    }

    protected void ResetData()
    {
        mCameraMove.Reset();
        mCameraMove.StartRunMode(1);
    }

    /// <summary>
    /// Common section objects are cleared and the level-end stream runs. When it finishes,
    /// NextShowEnd decides whether to quit or continue.
    /// </summary>
    protected void LevelEndHandler()
    {
        mMap.SecrtionMgr.ClearCommonSectionObj();

        mLogicStreamHandler = new LogicStreamLevelEnd();
        mLogicStreamHandler.Initialize();
        mLogicStreamHandler.Start(NextShowEnd);
    }

    /// <summary>
    /// Revive passes false to ReStartGame, so the scores collected so far survive.
    /// </summary>
    protected void GameRevive()
    {
        mMap.ReCreateSectionObjs();
        ReStartGame(false);
    }

    /// <summary>
    /// Callback of the death stream. With mIsReviveReturn above 0, the result UI is blacked out and
    /// a revive stream is started on a later frame. Otherwise the load smoke is started, but only
    /// when its state is Break.
    /// </summary>
    protected void GameExit()
    {
        if (mGlobalData.mLevelPreData.mIsReviveReturn > 0)
        {
            UI_Game_ResultEnd result_end = mUIMgr.GetUI(eUIType.Game_Result) as UI_Game_ResultEnd;
            result_end.BlackBack(2);

            TimeInterface.AddFrame(FiexedNextFarmStartGame);
        }
        else
        {
            if (mGlobalData.mLoadSmoke.state == (int)eLoadSmokeState.Break)
            {
                mGlobalData.mLoadSmoke.Start();
            }
        }
    }

    /// <summary>
    /// One-shot frame callback that runs a revive stream ending in GameRevive.
    /// </summary>
    protected void FiexedNextFarmStartGame(TimeTick _tt)
    {
        mLogicStreamHandler = new LogicStreamRevive();
        mLogicStreamHandler.Initialize();
        mLogicStreamHandler.Start(GameRevive);
        _tt.mEnd = true;
    }

    protected void NextShowEnd()
    {
        if (mIsForceQuite)
        {
            mIsForceQuite = false;
            if (mGlobalData.mLoadSmoke.state == (int)eLoadSmokeState.Break)
            {
                mGlobalData.mLoadSmoke.Start();
            }
        }
        else
        {
            GotoNextLevel();
            GameStartSection();
        }
    }

    /// <summary>
    /// Repositions as a restart does, but skips StartMainGame and the reset broadcast, so scores
    /// carry on into the next level.
    /// </summary>
    protected void GotoNextLevel()
    {
        SetOrgPos();
        mMap.ReCreateSectionObjs();
        mCameraMove.Reset();
        mCameraMove.StartRunMode(1);
    }

    /// <summary>
    /// On death, a remaining revive is consumed and the revive stream runs; with none left, the
    /// dead stream runs and then GameExit. Example: mRevives 1 becomes 0 and the player revives,
    /// and the next death goes to GameExit.
    /// </summary>
    protected void PlayerDeadChoice()
    {
        // Reads the global pre-data; InitializeData stored the same reference in mLevelPreData.
        LevelPreData preData = mGlobalData.mLevelPreData;

        if (preData.mRevives > 0)
        {
            preData.mRevives--;

            mLogicStreamHandler = new LogicStreamRevive();
            mLogicStreamHandler.Initialize();
            mLogicStreamHandler.Start(GameRevive);
        }
        else
        {
            mLogicStreamHandler = new LogicStreamDead();
            mLogicStreamHandler.Initialize();
            mLogicStreamHandler.Start(GameExit);
        }
    }

    /// <summary>
    /// Called when the guide finishes. Control is disabled again and the normal start stream runs.
    /// </summary>
    protected void GuideEndEvent()
    {
        mUnit.SetCanOperation(false);
        mLogicStreamHandler = new LogicStreamGameStart();
        mLogicStreamHandler.Initialize();
        mLogicStreamHandler.Start(GameToFirstStart);
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void GameStartEvent(GEvent_LoadGame_End _loadEnd)
    {
        // The load smoke reports its state. Break starts the game, through the guide when one
        // exists. Back stops the music and replaces the global stage with Prepare. Other states
        // are ignored.
        if (_loadEnd.mState == (int)eLoadSmokeState.Break)
        {
            if (mGuideMutMgr != null)
            {
                mGuideMutMgr.Start(GuideEndEvent);
            }
            else
            {
                mLogicStreamHandler = new LogicStreamGameStart();
                mLogicStreamHandler.Initialize();
                mLogicStreamHandler.Start(GameToFirstStart);
            }
        }
        else if (_loadEnd.mState == (int)eLoadSmokeState.Back)
        {
            StopBackSound();
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Prepare.ToString());
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void PlayerHurtEvent(Event_State_HpChange _trigger)
    {
        // Only HP decreases shake the camera; gains and zero changes do not.
        if (_trigger.mHpChange < 0)
        {
            mCameraMove.StartToShake();
        }
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void PlayerDeadEvent(Event_PairState_DeadFront _dead)
    {
        PlayerDeadChoice();
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void PlayerRestartUIEvent(Event_UI_ReStartGame _restart)
    {
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void GameReturnUIEvent(Event_UI_GameReturn _Return)
    {
        mGlobalData.mLoadSmoke.MidStart();
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void LevelEndEvent(Event_Game_LevelEnd _sectionend)
    {
        LevelEndHandler();
    }

    [EventMethod(EventDispatchType.Normal)]
    protected void BossDieEvent(Event_Game_BossDie _bossDie)
    {
        // A state of 0 ends the boss level at once through the section manager. Any other value
        // defers the section manager's LevelEndEvent to a frame callback.
        if (_bossDie.mState == 0)
        {
            mMap.SecrtionMgr.BossLevelEnd();
        }
        else
        {
            TimeInterface.AddFrame(BossDieEnd);
        }
    }

    private void BossDieEnd(TimeTick _tt)
    {
        mMap.SecrtionMgr.LevelEndEvent();
        _tt.mEnd = true;
    }

    #endregion Logic

    #region Override

    public override void Initialize()
    {
        // The base runs first, then the data setup, so handlers and level data exist before Start.
        base.Initialize();
        InitializeData();
    }

    public override void Start()
    {
        base.Start();
        // The game proper starts from this frame callback chain: FirstresLoad, then DelayStart.
        TimeInterface.AddFrame(FirstresLoad);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        // Removes both event registrations made in InitializeData, drops the module references and
        // destroys the guide manager if one was created.
        base.Destory();

        EventInterface.UnRegistEventListener(this);
        EventInterface.UnRegistEventListenerGlobal(this);

        mGlobalData = null;
        mUnit = null;
        mMap = null;
        mUIMgr = null;
        mCameraMove = null;
        mSkillMgr = null;

        mMainUI = null;
        mLevelPreData = null;

        if (mGuideMutMgr != null)
        {
            mGuideMutMgr.Destory();
            mGuideMutMgr = null;
        }
    }

    public override void Update()
    {
        base.Update();
        // Once a stream reports mIsDone it is destroyed and the reference cleared, so no finished
        // stream is updated again.
        if (mLogicStreamHandler != null)
        {
            mLogicStreamHandler.Update();

            if (mLogicStreamHandler.mIsDone)
            {
                mLogicStreamHandler.Destory();
                mLogicStreamHandler = null;
            }
        }
    }

    #endregion Override
}
