/*
 * Plays the revive sequence. After 1 s it shows EndText variant 1, raising the main UI, lowering
 * the boss UI and stopping background sound. It waits for that text's finish event, then waits
 * another second. Next it runs a cloud transition; while the cloud stays, the front map and
 * section objects are cleared and the player pair and camera are reset. The cloud is then ended
 * and the flow waits for s_WaitOut. Finally Preorder is shown and background sound restarts.
 * ResultEndFinishEvent drives both UI waits, and AllEnd sets mIsDone. Player operation stays
 * disabled, since UnLockData is empty.
 */
using UnityEngine;

public class LogicStreamRevive : LogicStreamBase
{
	public MHGlobalData mGlobalData;
	public MHUnit mUnit;
	public MHMap mMap;
	public MHUIMgr mUIMgr;
	public MHCameraMove mCameraMove;
	public GLP_GameProcessHandler mGameProcess;

	protected SpritePair mSpritePair;

	protected UI_Game_MainUI mMainUI;
	protected UI_Game_ResultEnd mResultUI;
	protected UI_Game_Boss mBossUI;

	protected ThreadNetPipe mThreadNetPipe;

	protected CloudMoveHandler mCloudMove;

	public LogicStreamRevive()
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
		mBossUI = mUIMgr.GetUI(eUIType.GameBoss) as UI_Game_Boss;

		MHGame game = ToolInterface.GetMoudleHandler<MHGame>();
		mGameProcess = game.mGLP_GameProcess;

		}

	protected void InitThreadNetPipe()
		{
		mThreadNetPipe = new ThreadNetPipe();
		mThreadNetPipe.AddCallBack(AllEnd);

		ThreadTimer Timer1 = new ThreadTimer(1.0f);
		mThreadNetPipe.Push(0, Timer1);

		ThreadExtendMethod ThreadMethod1_1 = new ThreadExtendMethod(State1_1_TextOut, State1_1_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod1_1);

		ThreadTimer Timer2 = new ThreadTimer(1.0f);
		mThreadNetPipe.Push(0, Timer2);


		ThreadExtendMethod ThreadMethod2 = new ThreadExtendMethod(State2_CloudStart, State2_CloudUpdate);
		mThreadNetPipe.Push(0, ThreadMethod2);

		ThreadExtendMethod ThreadMethod6 = new ThreadExtendMethod(StateWaitLoadEnd_Start, StateWaitLoadEnd_Update);
		mThreadNetPipe.Push(0, ThreadMethod6);

		ThreadExtendMethod ThreadMethod3_1 = new ThreadExtendMethod(State_LevelNumberStart, State_LevelNumberUpdate);
		mThreadNetPipe.Push(0, ThreadMethod3_1);
		}

	protected void LockData()
		{
		mSpritePair = mUnit.mainPlayer;
		mUnit.SetCanOperation(false);
		// InitThreadNetPipe follows LockData, so mSpritePair is set before State_LevelNumberStart
		// uses it.
		mUnit.ResetDownSign();
		}

	protected void UnLockData()
		{
		}

	protected void AllEnd(ThreadNetPipe _netPipe)
		{
		UnLockData();
		mIsDone = true;
		}

	[EventMethod(0)]
		protected void ResultEndFinishEvent(Event_UI_ResultEndFinish _next)
		{
		eGameResultUIState State = _next.mEndState;
		switch(State)
			{
			case eGameResultUIState.EndText:
				mIsState1End = true;
				break;
			case eGameResultUIState.Preorder:
				mIsState5End = true;
				mUIMgr.HideUI(eUIType.Game_Result);
				mMainUI.StartToGoDownEntirety();
				break;
			}
		}

	protected void State1_1_TextOut()
		{
		mUIMgr.ShowUI(eUIType.Game_Result);
		mResultUI.StartToShow(eGameResultUIState.EndText, 1);
		mMainUI.StartToGoUpEntirety();
		mBossUI.StartToGoDownEntirety();
		mIsState1End = false;
		mGameProcess.StopBackSound();
		}

	private bool mIsState1End = false;
	protected bool State1_1_RollBackUpdate()
		{
		return mIsState1End;
		}

	protected void State2_CloudStart()
		{
		mIsState2End = false;
		mIsCleard = false;
		LevelDataMgr levelDataMgr = mMap.SecrtionMgr.mLevelDataMgr;
		LevelLogicData CreateData = levelDataMgr.RunCreateData;
		// The level data is not advanced here. The cloud uses the scene index of the section
		// currently being created.
		CreateCloudMove(CreateData.mSceneIndex);
		}

	private bool mIsState2End = false;
	protected bool mIsCleard = false;
	protected bool State2_CloudUpdate()
		{
		if(mCloudMove == null)
			return true;
		if(mCloudMove.state == CloudMoveHandler.s_Stay)
			{
			// mIsCleard makes the reset run once, on the first update that sees s_Stay, even if
			// the cloud stays in that state across several updates.
			if(!mIsCleard)
				{
				mIsCleard = true;
				mMap.SecrtionMgr.ClearFrontMap();
				mMap.SecrtionMgr.ClearCommonSectionObj();
				SpritePair player = mUnit.mainPlayer;
				player.ResetData();
				// The camera's y is snapped to 0, and mCommonMgr is updated to that position so
				// followRoot moves and inactive units are cleaned. For example, a camera at (120,
				// 7, z) becomes (120, 0, z).
				Vector3 WorldPos = mCameraMove.CameraPos;
				WorldPos.y = 0;
				mCameraMove.CameraPos = WorldPos;
				mMap.SecrtionMgr.mCommonMgr.Update(WorldPos);
				Vector3 playerPos = player.mRoot.transform.position;
				Vector3 Pos = new Vector3(WorldPos.x - DisplayTool.mScreenWidth * 1.5f, 0, playerPos.z);
				// The x computed from screen width is overwritten by the far anchor's x. Only y =
				// 0 and the player's own z remain from that vector.
				Pos.x = mCameraMove.GetFarAnchorPos().x;
				player.mRoot.transform.position = Pos;
				// The pair root and both individual player roots are moved to the same point, so
				// they start the revive together.
				player.mManPlayer.mRoot.transform.position = Pos;
				player.mWomanPlayer.mRoot.transform.position = Pos;

				mCameraMove.SetMoveSelf();
				player.mPairMove.ResetRotate();
				player.mPairMove.StartToFreeMove();
				player.mStateMachine.StartToFreeFly();
				// The dead flag and trail are cleared as part of resetting the pair, alongside
				// returning it to free movement and free flight.
				player.mIsDead = false;
				player.mPairEffect.SetTrailEnable(false);
				mCameraMove.Reset();
				mCameraMove.StartRunMode(MHCameraMove.s_MoveMode_PlayerMove);
				}
			}
		else if(mCloudMove.state == CloudMoveHandler.s_End)
			{
			// The cloud step ends at s_End. The next step calls End and then waits for s_WaitOut.
			return true;
			}
		return false;
		}

	protected void CreateCloudMove(int _level)
		{
		mCloudMove = new CloudMoveHandler();
		GameObject go = mMap.SecrtionMgr.UnitFactory.CreateCommonObjects(eCommonObjs.Cloud, Vector2.zero, true);
		mCloudMove.Init(go);
		mCloudMove.Start(_level);
		}

	protected void StateWaitLoadEnd_Start()
		{
		if(mCloudMove != null)
			{
			mCloudMove.End();
			}
		}

	protected bool StateWaitLoadEnd_Update()
		{
		if(mCloudMove != null)
			{
			if(mCloudMove.state == CloudMoveHandler.s_WaitOut)
				{
				return true;
				}
			}
		else
			return true;
		return false;
		}

	protected void State_LevelNumberStart()
		{
		mResultUI.StartToShow(eGameResultUIState.Preorder, 0);
		// Resetting after StartToShow means only a Preorder finish event received after this point
		// ends the final step.
		mIsState5End = false;
		mSpritePair.EndFreeFly();
		mGameProcess.PlayBackSound();
		}

	private bool mIsState5End = false;
	protected bool State_LevelNumberUpdate()
		{
		return mIsState5End;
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
		}

	public override void Update()
		{
		if(mIsDone)
			return;
		if(mThreadNetPipe != null)
			mThreadNetPipe.Update();
		// The cloud is updated every frame so its state can advance for State2_CloudUpdate and
		// StateWaitLoadEnd_Update.
		if(mCloudMove != null)
			mCloudMove.Update();
		}
	}
