/*
 * Opens a level. Initialize fetches the modules, raises the main UI and disables player operation.
 * The pipe then waits 1 second and shows the Preorder result panel while ending the pair's free
 * flight. It then waits until ResultEndFinishEvent reports Preorder. That event hides the result
 * UI, lowers the main UI back into place and takes a skill snapshot, after which AllEnd sets
 * mIsDone. Player operation is not re-enabled here, since UnLockData is empty.
 */
using UnityEngine;

public class LogicStreamGameStart : LogicStreamBase
{
	public MHGlobalData mGlobalData;
	public MHUnit mUnit;
	public MHMap mMap;
	public MHUIMgr mUIMgr;
	public MHCameraMove mCameraMove;

	protected SpritePair mSpritePair;

	protected UI_Game_MainUI mMainUI;
	protected UI_Game_ResultEnd mResultUI;

	protected ThreadNetPipe mThreadNetPipe;


	public LogicStreamGameStart()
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
		}

	protected void InitThreadNetPipe()
		{
		mThreadNetPipe = new ThreadNetPipe();
		mThreadNetPipe.AddCallBack(AllEnd);

		ThreadTimer Timer1 = new ThreadTimer(1);
		mThreadNetPipe.Push(0, Timer1);

		ThreadExtendMethod ThreadMethod1_2 = new ThreadExtendMethod(State_LevelNumberStart, State_LevelNumberUpdate);
		mThreadNetPipe.Push(0, ThreadMethod1_2);
		}

	protected void LockData()
		{
		// Must run after InitData, because it reads mUnit and mMainUI, which InitData fills.
		mSpritePair = mUnit.mainPlayer;
		mMainUI.SetEntiretyToUp();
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
			case eGameResultUIState.Preorder:
				mIsStateEnd = true;
				mUIMgr.HideUI(eUIType.Game_Result);
				mMainUI.StartToGoDownEntirety();
				mMainUI.SetSkillSnapShoot();
				break;
			}
		}

	protected void State_LevelNumberStart()
		{
		mResultUI.StartToShow(eGameResultUIState.Preorder, 0);
		mSpritePair.EndFreeFly();
		// Resetting after StartToShow means only a Preorder finish event received after this point
		// ends the step.
		mIsStateEnd = false;
		}

	private bool mIsState1End = false;
	private bool mIsStateEnd = false;
	protected bool State_LevelNumberUpdate()
		{
		return mIsStateEnd;
		}


	public override void Initialize()
		{
		mIsDone = false;
		InitData();
		// InitThreadNetPipe comes after LockData, so mSpritePair is set before any step that calls
		// EndFreeFly can run.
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
		}
	}
