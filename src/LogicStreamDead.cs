/*
 * Runs the death sequence as a ThreadNetPipe of steps pushed in order: a 3-second timer, then the
 * dead text with the main UI raised, the boss UI lowered and background sound stopped, then a
 * 0.5-second timer, then the result panel. The two display steps end only when UI events set their
 * flags: an EndText ResultEndFinishEvent ends the text step, and GameEndEvent ends the result step
 * and hides the result UI. Initialize must precede Start because Start starts the pipe built
 * there. Player operation is switched off, and UnLockData leaves it off.
 */
using UnityEngine;

public class LogicStreamDead : LogicStreamBase
{
	public MHGlobalData mGlobalData;
	public MHUnit mUnit;
	public MHMap mMap;
	public MHUIMgr mUIMgr;
	public MHCameraMove mCameraMove;
	public GLP_GameProcessHandler mGameProcess;

	protected SpritePair mSpritePair;

	protected UI_Game_MainUI mMainUI;
	protected UI_Game_Boss mBossUI;
	protected UI_Game_ResultEnd mResultUI;

	protected ThreadNetPipe mThreadNetPipe;

	public LogicStreamDead()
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
		// AllEnd, registered as the pipe's callback, marks the flow done by setting mIsDone.
		mThreadNetPipe.AddCallBack(AllEnd);

		ThreadTimer Timer1 = new ThreadTimer(3);
		mThreadNetPipe.Push(0, Timer1);

		ThreadExtendMethod ThreadMethod1_1 = new ThreadExtendMethod(State1_1_TextOut, State1_1_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod1_1);

		ThreadTimer Timer2 = new ThreadTimer(0.5f);
		mThreadNetPipe.Push(0, Timer2);

		ThreadExtendMethod ThreadMethod2 = new ThreadExtendMethod(State2_RollBackStart, State2_RollBackUpdate);
		mThreadNetPipe.Push(0, ThreadMethod2);

		}

	protected void LockData()
		{
		mUnit.SetCanOperation(false);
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
			}
		}

	protected void State1_1_TextOut()
		{
		mUIMgr.ShowUI(eUIType.Game_Result);
		mResultUI.StartToShowDeadText();
		mMainUI.StartToGoUpEntirety();
		mBossUI.StartToGoDownEntirety();
		// Clearing the flag here discards any EndText event received before this step began.
		mIsState1End = false;
		mGameProcess.StopBackSound();
		}

	private bool mIsState1End = false;
	protected bool State1_1_RollBackUpdate()
		{
		return mIsState1End;
		}

	protected void State2_RollBackStart()
		{
		mIsState2End = false;
		mResultUI.BlackBack(0);
		mUIMgr.ShowUI(eUIType.Game_Result);
		mResultUI.StartToShow(eGameResultUIState.Result, 0);
		}

	private bool mIsState2End = false;
	protected bool State2_RollBackUpdate()
		{
		return mIsState2End;
		}

	[EventMethod(0)]
		protected void GameEndEvent(Event_UI_GameEnd _next)
		{
		// Sets the flag State2_RollBackUpdate returns, so the result step finishes once the
		// game-end event arrives.
		mIsState2End = true;
		mUIMgr.HideUI(eUIType.Game_Result);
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
		// After AllEnd sets mIsDone the pipe is no longer pumped. The null check lets Update run
		// safely before Initialize has built the pipe.
		if(mIsDone)
			return;
		if(mThreadNetPipe != null)
			mThreadNetPipe.Update();
		}
	}
