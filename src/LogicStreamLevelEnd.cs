/*
 * Plays the level-clear sequence and prepares the next section. LockData puts the player pair into
 * free flight with colliders off and operation disabled. The pipe then waits 0.5 s and moves the
 * pair toward a spawned end box. It shows the end text, then the Antique panel, and while that
 * panel is up it decides whether a load is needed. Mission and skill results follow, then a cloud
 * transition when the scene changes, a wait for loads, and finally Preorder. UI and game events
 * advance the steps through mState1Lock and mState. AllEnd restores operation, colliders and free
 * movement.
 */
using UnityEngine;

public class LogicStreamLevelEnd : LogicStreamBase
{
	public MHGlobalData mGlobalData;
	public GLP_GameProcessHandler mGameProcess;
	public MHUnit mUnit;
	public MHMap mMap;
	public MHUIMgr mUIMgr;
	public MHCameraMove mCameraMove;

	protected SpritePair mSpritePair;

	protected UI_Game_MainUI mMainUI;
	protected UI_Game_ResultEnd mResultUI;

	protected ThreadNetPipe mThreadNetPipe;

	protected CloudMoveHandler mCloudMove;

	protected SpriteUnit mEndBox;

	public LogicStreamLevelEnd()
		{
		}

	protected void InitData()
		{
		mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mMap = ToolInterface.GetMoudleHandler<MHMap>();
		mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
		mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
		mResultUI = mUIMgr.GetUI(eUIType.Game_Result) as UI_Game_ResultEnd;
		mMainUI = mUIMgr.GetUI(eUIType.Game_MainUI) as UI_Game_MainUI;

		MHGame game = ToolInterface.GetMoudleHandler<MHGame>();
		mGameProcess = game.mGLP_GameProcess;
		}

	protected void InitThreadNetPipe()
		{
		mThreadNetPipe = new ThreadNetPipe();
		mThreadNetPipe.AddCallBack(AllEnd);

		ThreadTimer Timer = new ThreadTimer(0.5f);
		mThreadNetPipe.Push(0, Timer);

		ThreadExtendMethod ThreadMethod1 = new ThreadExtendMethod(State1_RollBackStart, State1_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod1);

		ThreadExtendMethod ThreadMethod1_1 = new ThreadExtendMethod(State1_1_TextOut, State1_1_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod1_1);

		ThreadExtendMethod ThreadMethod2 = new ThreadExtendMethod(State_ComeOutAntiqueShow, State2_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod2);
		
			ThreadExtendMethod ThreadMethod3_1 = new ThreadExtendMethod(State3_MissionShowStart, State3_MissionShowUpdate);
			mThreadNetPipe.Push(0, ThreadMethod3_1);
		
			ThreadExtendMethod ThreadMethod3_2 = new ThreadExtendMethod(State3_SkillShowStart, State3_SkillShowUpdate);
			mThreadNetPipe.Push(0, ThreadMethod3_2);

		ThreadExtendMethod ThreadMethod4_0 = new ThreadExtendMethod(StateLoad_Start, StateLoad_Update);
		mThreadNetPipe.Push(0, ThreadMethod4_0);

		ThreadExtendMethod ThreadMethod4 = new ThreadExtendMethod(StateWaitLoadEnd_Start, StateWaitLoadEnd_Update);
		mThreadNetPipe.Push(0, ThreadMethod4);

		ThreadExtendMethod ThreadMethod5 = new ThreadExtendMethod(State4_RollBackStart, State4_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod5);

		// Restarting both counters whenever the pipe is rebuilt lets every predicate start from
		// its initial value.
		mState = 1;
		mState1Lock = 0;
		}

	protected void LockData()
		{
		mSpritePair = mUnit.mainPlayer;
		mSpritePair.AddEventListener(this);
		mSpritePair.SetColliderEnable(false);
		mSpritePair.mStateMachine.StartToFreeFly();
		mUnit.SetCanOperation(false);
		mUnit.ResetDownSign();
		}

	protected void UnLockData()
		{
		mUnit.SetCanOperation(true);
		mSpritePair.RemoveEventListener(this);
		mSpritePair.SetColliderEnable(true);
		mSpritePair.mPairMove.StartToFreeMove();
		}

	protected void AllEnd(ThreadNetPipe _netPipe)
		{
		UnLockData();
		mIsDone = true;
		}

	protected void State1_RollBackStart()
		{
		mSpritePair.mPairMove.StartToTargetMove(0);


		mEndBox = mMap.SecrtionMgr.UnitFactory.CreateCommonObjectsForUnit(null, eCommonObjs.EndBox, new Vector2(1000, 0), true);
		// After creation at (1000, 0), the box is placed at local (1500, 0).
		GraphTools.Set2DPosLocal(mEndBox.mRoot, 1500, 0);

		mEndBox.TriggerActive();
		mEndBox.HitTriggerSparkle(null);
		}

	protected int mState1Lock = 0;
	protected bool State1_RollBackUpdate()
		{
		// Ends after the first end-box event. The same counter must reach 2 for the text step, and
		// the EndText case in ResultEndFinishEvent supplies that second increment.
		if(mState1Lock >= 1)
			return true;
		return false;
		}

	[EventMethod(0)]
		protected void EndBoxOverEvent(Event_Game_EndBoxOver _end)
		{
		// Besides counting, this returns the pair to free movement once the end box is done.
		++mState1Lock;

		mSpritePair.mPairMove.StartToFreeMove();
		}

	protected void State1_1_TextOut()
		{
		mUIMgr.ShowUI(eUIType.Game_Result);
		mResultUI.StartToShow(eGameResultUIState.EndText, 0);
		mMainUI.StartToGoUpEntirety();
		mSpritePair.mPairEffect.SetTrailEnable(false);
		mGameProcess.PlayBackSoundWind();
		}

	protected bool State1_1_RollBackUpdate()
		{
		if(mState1Lock >= 2)
			return true;
		return false;
		}

	[EventMethod(0)]
		protected void PlayerMoveEnd(Event_Entity_MotionMoveEnd _moveend)
		{
		}

	protected bool mIsOutClound = false;
	protected bool mIsLoadOver = false;
	/// <summary>
	/// Advances the level data to the next section and compares the scene index of the section
	/// being created before and after. On a different scene, mIsOutClound is set and no load starts
	/// here, because the cloud steps handle it. On the same scene, LoadRunLevelRes starts and
	/// mIsLoadOver stays false until PreResLoadBack, unless the call returns false. If there was no
	/// previous CreateData, nothing loads and mIsLoadOver stays true.
	/// </summary>
	protected void CheckIsNeedLoad()
		{
		mIsOutClound = false;
		mIsLoadOver = true;
		LevelDataMgr levelDataMgr = mMap.SecrtionMgr.mLevelDataMgr;
		LevelLogicData CreateData = levelDataMgr.RunCreateData;
		int State = levelDataMgr.RollToNextSection();
		// A return of 2 causes a new loop to be created and a second roll, so NextData comes from
		// that new loop.
		if(State == 2)
			{
			levelDataMgr.CreateNextLoop();
			levelDataMgr.RollToNextSection();
			}
		LevelLogicData NextData = levelDataMgr.RunCreateData;
		if(CreateData != null)
			{
			if(CreateData.mSceneIndex != NextData.mSceneIndex)
				{
				mIsOutClound = true;
				return;
				}
			mIsLoadOver = false;
			if(!mMap.SecrtionMgr.mLevelDataMgr.LoadRunLevelRes(PreResLoadBack))
				mIsLoadOver = true;
			}
		}

	public void PreResLoadBack(LoadResCache _resChache)
		{
		mIsLoadOver = true;
		}

	protected void State_ComeOutAntiqueShow()
		{
		mResultUI.BlackBack(0);
		mResultUI.StartToShow(eGameResultUIState.Antique, 0);
		// Called from the Antique step's start, so any same-scene load overlaps the Antique panel.
		CheckIsNeedLoad();
		}

	protected bool State2_RollBackUpdate()
		{
		// mState reaches 3 when the Antique panel reports it has finished.
		if(mState > 2)
			return true;
		return false;
		}

	private bool mIsStateMissionEnd = false;
	protected void State3_MissionShowStart()
		{
		mIsStateMissionEnd = false;
		mResultUI.StartToShow(eGameResultUIState.Result, 1);
		}

	protected bool State3_MissionShowUpdate()
		{
		return mIsStateMissionEnd;
		}

	[EventMethod(0)]
		protected void MissionShowEndEvent(Event_UI_ResultShowEnd _next)
		{
		// On a forced quit, the pipe is reset, the game process is flagged and mIsDone stops
		// Update. AllEnd's UnLockData is skipped, so operation and colliders stay off.
		if(_next.mIsForceQuite)
			{
			mThreadNetPipe.Reset();
			mResultUI.BlackBack(1);
			mGameProcess.mIsForceQuite = true;
			mIsDone = true;
			}
		else
			mIsStateMissionEnd = true;
		}

	protected void CreateCloudMove(int _level)
		{
		mCloudMove = new CloudMoveHandler();
		GameObject go = mMap.SecrtionMgr.UnitFactory.CreateCommonObjects(eCommonObjs.Cloud, Vector2.zero, true);
		mCloudMove.Init(go);
		mCloudMove.Start(_level);
		}

	protected void StateLoad_Start()
		{
		// A cloud is created only on a scene change, using the scene index of the section after
		// the roll.
		if(mIsOutClound)
			{
			LevelLogicData CreateData = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData;
			CreateCloudMove(CreateData.mSceneIndex);
			}
		}

	protected bool StateLoad_Update()
		{
		// With no cloud there is no scene change, so this step finishes immediately.
		if(mCloudMove == null)
			return true;
		if(mCloudMove.state == CloudMoveHandler.s_End)
			return true;
		return false;
		}

	public void ResLoadBack(LoadResCache _resChache)
		{
		// The full-load callback also rebuilds far maps. On the other path, StateWaitLoadEnd_Start
		// rebuilds them before loading, so normalResLoadBack only ends the cloud.
		mCloudMove.End();
		mMap.ReCreateFarMaps();
		}

	public void normalResLoadBack(LoadResCache _resChache)
		{
		mCloudMove.End();
		}

	/// <summary>
	/// With a cloud present and no current resource stamp, this loads the level and all resources,
	/// with far maps rebuilt in the callback. Otherwise it rebuilds far maps now and loads only the
	/// level resources. If either load call returns false, the cloud is ended at once. Without a
	/// cloud, the cloud side counts as finished.
	/// </summary>
	protected void StateWaitLoadEnd_Start()
		{
		if(mCloudMove != null)
			{
			if(mMap.SecrtionMgr.mLevelDataMgr.GetCurrentResStamp() == null)
				{
				mIsCloudLoadOver = false;
				if(!mMap.SecrtionMgr.mLevelDataMgr.LoadRunLevelAndAllRes(ResLoadBack))
					{
					mCloudMove.End();
					}
				}
			else
				{
				mMap.ReCreateFarMaps();
				if(!mMap.SecrtionMgr.mLevelDataMgr.LoadRunLevelRes(normalResLoadBack))
					{
					mCloudMove.End();
					}
				mIsCloudLoadOver = false;
				}
			}
		else
			mIsCloudLoadOver = true;
		}

	protected bool mIsCloudLoadOver = false;
	protected bool StateWaitLoadEnd_Update()
		{
		if(mCloudMove != null)
			{
			if(mCloudMove.state == CloudMoveHandler.s_WaitOut)
				{
				mIsCloudLoadOver = true;
				}
			}
		// Both flags are required. mIsLoadOver comes from CheckIsNeedLoad's same-scene load and is
		// already true on a scene change. mIsCloudLoadOver becomes true when the cloud reaches
		// s_WaitOut, or immediately when there is no cloud.
		if(mIsLoadOver && mIsCloudLoadOver)
			return true;
		return false;
		}

	protected void State3_SkillShowStart()
		{
		mResultUI.StartToShow(eGameResultUIState.Skill, 0);
		}

	protected bool State3_SkillShowUpdate()
		{
		// mState reaches 4 when the Skill panel finishes, and BlackBack(2) is called as this step
		// completes.
		if(mState > 3)
			{
			mResultUI.BlackBack(2);
			return true;
			}
		return false;
		}

	protected void State4_RollBackStart()
		{
		mResultUI.StartToShow(eGameResultUIState.Preorder, 0);
		mSpritePair.EndFreeFly();
		mGameProcess.PlayBackSound();
		}

	protected bool State4_RollBackUpdate()
		{
		if(mState > 4)
			return true;
		return false;
		}

	/// <summary>
	/// Progress counter: 1 at start, 3 after Antique, 4 after Skill, 5 after Preorder. Predicates
	/// compare against it, so the Antique step waits for more than 2, the skill step for more than
	/// 3, and the final Preorder step for more than 4.
	/// </summary>
	private int mState = 1;
	[EventMethod(0)]
		protected void ResultEndFinishEvent(Event_UI_ResultEndFinish _next)
		{
		eGameResultUIState State = _next.mEndState;
		switch(State)
			{
			case eGameResultUIState.EndText:
				// This second increment is what ends State1_1_RollBackUpdate. A first increment
				// from the end-box event is also needed.
				mState1Lock++;
				break;
			case eGameResultUIState.Antique:
				mState = 3;
				break;
			case eGameResultUIState.Skill:
				mState = 4;
				break;
			case eGameResultUIState.Preorder:
				mState = 5;
				mUIMgr.HideUI(eUIType.Game_Result);
				mMainUI.StartToGoDownEntirety();
				mMainUI.SetSkillSnapShoot();
				break;
			}
		}

	public override void Initialize()
		{
		mIsDone = false;
		InitData();
		LockData();
		InitThreadNetPipe();
		EventInterface.RegistEventListener(this);
		}

	public override void Start(EndDelegate _end)
		{
		base.Start(_end);
		mThreadNetPipe.Start();
		}

	public override void Destory()
		{
		base.Destory();
		EventInterface.UnRegistEventListener(this);

		mGlobalData = null;
		mUnit = null;
		mMap = null;
		mCameraMove = null;
		mUIMgr = null;
		mSpritePair = null;

		// The cloud handler is destroyed here, while the other references are only dropped.
		if(mCloudMove != null)
			{
			mCloudMove.Destory();
			mCloudMove = null;
			}
		}

	public override void Update()
		{
		if(mIsDone)
			return;
		if(mThreadNetPipe != null)
			mThreadNetPipe.Update();
		// The cloud is updated every frame beside the pipe, because its state drives
		// StateLoad_Update and StateWaitLoadEnd_Update.
		if(mCloudMove != null)
			mCloudMove.Update();
		}
	}
