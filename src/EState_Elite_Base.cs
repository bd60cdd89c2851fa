/*
 * Runs an elite enemy's bullet patterns. A pattern from SBS_BulletData picks one of three shot
 * modes: average, random or follow. Each mode queues move, animation, pause and shot steps on
 * mThreadNetPipe, which Update ticks along with two TimeTicks. Steps share progress through
 * mMoveStep and mTempMoveStep: a step copies mMoveStep in its init and completes once a motion-end
 * event or timer has raised it. When the pipe finishes, AttackEnd either repeats the follow cycle
 * or calls AtkEndEvent, which sends the boss back to random wandering. Create must run before
 * Enter, and Enter before any pattern, because Enter fetches the move handler.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
using Games.GlobeDefine;
using GameCmd;

public class EState_Elite_Base : SpriteStateBase
{
	public SpriteUnit mSpriteUnit;
	protected MHUnit mUnit;
	protected GameObject mCameraObj;
	protected eEliteAnimationType mCurrentAnimationType = eEliteAnimationType.Max;       //当前动画类型
	protected eAnimationState mNowAnimationState = eAnimationState.idle;
	protected SpritePair mSpritePair;
	protected EH_2DBossMove mBossMove;
	protected eBossMoveType mNowMoveType;                                                //当前的移动类型

	/// <summary>
	/// Stays 0 until the first motion end of an average shot, then becomes 1; while it is 1, each
	/// further motion end raises mMoveStep.
	/// </summary>
	protected int mAverageState = 0;
	protected TimeTick mPauseTime;
	protected bool mIsPlayAnimation = true;                                              //等待射击的时候是否播放动画
	/// <summary>
	/// Camera-space Y targets, used from the front one per move.
	/// </summary>
	protected List<float> mMoveYList = null;                                             //存储移动的位置
	protected int mAttackMoveTimes;
	protected float mAveragePauseTime = 0;
	protected SBS_BulletData mShootData = null;                                          //子弹对象
	protected bool mIsFirstXIn = true;
	protected ThreadNetPipe mThreadNetPipe = null;
	protected bool mIsShootAnimationEvent = false;

	/// <summary>
	/// Raised by motion-end events in random and average mode, and by the 1.5 s timer in follow
	/// mode; a waiting step completes once this passes mTempMoveStep.
	/// </summary>
	protected int mMoveStep = 0;
	protected int mTempMoveStep = 0;
	protected TimeTick mTimetick;

	//-------------------------------------------------------------------------------------------------------
	/**Event*/
	[EventMethod(GameEvent.LegayAnimation_Event)]
	protected void AnimationEvent(Event_LegayAnimation_Event _event)
	{
		// Chains clips: preatk leads to attack, preskill to shootskill, and endskill back to idle.
		// During an average shot, shootskill also sets a flag that MoveStateAnimation_Init clears.
		switch (_event.mState)
		{
			case eAnimationState.attack:
				{

				}
				break;
			case eAnimationState.preatk:
				{
                    PlayAnimationFade(eAnimationState.attack);
				}
				break;
			case eAnimationState.preskill:
				{
					PlayAnimationFade(eAnimationState.shootskill);
				}
				break;
			case eAnimationState.shootskill:
				{
                    if (mNowMoveType == eBossMoveType.AverageAtk)
                    {
                        mIsShootAnimationEvent = true;
                    }
				}
				break;
			case eAnimationState.endskill:
				{
					ExecuteBehavior(eEliteAnimationType.ToIdle);
				}
				break;
		}
	}

	protected void PlayAnimationFade(eAnimationState _state)
	{
		mNowAnimationState = _state;
		mSpriteUnit.mAnimator.PlayAnimationFade(_state);
	}

	protected void ExecuteBehavior(eEliteAnimationType _animationType)
	{
		switch (_animationType)
		{
			case eEliteAnimationType.ToIdle:
				{
					PlayAnimationFade(eAnimationState.idle);
				}
				break;
			case eEliteAnimationType.Strike:
				{
					PlayAnimationFade(eAnimationState.preatk);
				}
				break;
			case eEliteAnimationType.StartToAtk:
				{
					PlayAnimationFade(eAnimationState.preskill);
				}
				break;
			case eEliteAnimationType.EndToAtk:
				{
					PlayAnimationFade(eAnimationState.endskill);
				}
				break;
			case eEliteAnimationType.Injured:
				{
					PlayAnimationFade(eAnimationState.dead);
				}
				break;
		}
		// Recorded even for a type with no case; no clip changes then.
		mCurrentAnimationType = _animationType;
	}

	protected virtual void GroupShootEnd()
	{

	}

	protected virtual void StartToSingleShoot()
	{
	}

	//------------------------------------------------------------------------------------------------------
	/**Interface*/
	//开始随机移动
	public void StartToRandomMove()
	{
        mNowMoveType = eBossMoveType.RandomMove;
		CountRandomMovePos();
	}

	protected void CountRandomMovePos()
	{
		float Height = DisplayTool.mScreenHeight * 0.5f;
		float RandomLen = 0.45f;
		// The target is up to 45% of half the screen height either side of centre and is reached
		// in 0.95 to 1.6 s. MotionMoveEndEvent calls this again on arrival, so the wandering goes
		// on until the move type changes.
		float RandomValue = Random.Range(-RandomLen, RandomLen);
		float ToPos = Height * RandomValue;
		float rnd = Random.Range(0.95f, 1.6f);

		mBossMove.YMoveToPos(ToPos, rnd, EaseType.easeInOutSine);
	}

	//跟随射击（四阳）
	public void StartToFollowMove(int _times)
	{
		mNowMoveType = eBossMoveType.FollowAtk;
		mAttackMoveTimes = _times;

		CountFollowPos();

		MoveXForward();
		mMoveStep = 0;
		mTempMoveStep = mMoveStep;

		// After 1.5 s, ShootTimeEnd raises mMoveStep. The next motion end then finds it ahead of
		// mTempMoveStep and fires a shot instead of re-aiming.
		mTimetick.Init(1.5f, new TimeCallBack(ShootTimeEnd), 1, false);
		mTimetick.Start();
	}

	protected void ShootTimeEnd(TimeTick _tt)
	{
		mMoveStep++;
	}

	protected void CountFollowPos()
	{
		Vector3 SpritePos = mSpritePair.mRoot.transform.position;
		// Matches the main player's height, converted into the camera root's local space so it
		// fits the Y targets given to YMoveToPos.
		Vector3 CameraSpacePos = mCameraObj.transform.InverseTransformPoint(SpritePos);
		float UnitSelfPos_Y = CameraSpacePos.y;
		mBossMove.YMoveToPos(UnitSelfPos_Y, 1, EaseType.linear);
	}

	/// <summary>
	/// Runs 0.3 s after a motion end that arrived before the shot timer fired, so the boss keeps
	/// tracking the player until it is time to shoot.
	/// </summary>
	protected void PauseTimeTickEnd(TimeTick _tt)
	{
		if (mNowMoveType == eBossMoveType.FollowAtk)
		{
			CountFollowPos();
		}
	}

	//随机射击
	public void StartToRandomShoot(int _times)
	{
		mNowMoveType = eBossMoveType.RandomAtk;
		// Reset comes before the pushes so this pattern's steps are queued afresh.
		mThreadNetPipe.Reset();
		CountRandomPos(_times);
		//第一步前进------------------------------------------
		ThreadSingleMethod stp0 = new ThreadSingleMethod(new ThreadExtendMethodStart(MoveXForward));
		mThreadNetPipe.Push(0, stp0);

		// The list is counted before any step consumes it, so there is one move per target. For
		// each target: move there; on the first pass only, play the start animation and wait 0.2
		// s; wait the shot delay if there is one; then shoot.
		for (int i = 0; i < mMoveYList.Count; i++)
		{
			//第二步移动--------------------------------------------
			ThreadExtendMethod stp1 = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateRandom_Init), new ThreadExtendMethodUpdate(this.MoveStateRandom_Update));
			mThreadNetPipe.Push(0, stp1);
			//第三步发射动画动作--------------------------------------
			if (i == 0 && mIsPlayAnimation)
			{
				ThreadExtendMethod stpAni = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateAnimation_Init), new ThreadExtendMethodUpdate(this.MoveStateAnimation_Update));
				mThreadNetPipe.Push(0, stpAni);
				ThreadTimer stp3 = new ThreadTimer(0.2f);
				mThreadNetPipe.Push(0, stp3);
			}
			//第四步
			if (mAveragePauseTime > 0.0001f)
			{
				ThreadTimer stp5 = new ThreadTimer(mAveragePauseTime);
				mThreadNetPipe.Push(0, stp5);
			}
			ThreadExtendMethod stp2 = new ThreadExtendMethod(new ThreadExtendMethodStart(this.RandomAttack_Init), new ThreadExtendMethodUpdate(this.RandomAttack_Update));
			mThreadNetPipe.Push(0, stp2);
		}
		//最终动作--------------------------------------------------
		if (mIsPlayAnimation)
		{
			ThreadExtendMethod stpEnd = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateEnd_Init), new ThreadExtendMethodUpdate(this.MoveStateEnd_Update));
			mThreadNetPipe.Push(0, stpEnd);
		}
		// The counter is reset after building so the first move's snapshot starts at zero.
		mMoveStep = 0;
		ExecuteBehavior(eEliteAnimationType.ToIdle);
		mThreadNetPipe.Start();
	}

	protected void CountRandomPos(int _amout)
	{
		mMoveYList.Clear();
		float HalfHeight = DisplayTool.mScreenHeight * 0.5f;
		// A random start between 0.1 and 0.9 is stepped by 0.25 to 0.6 each time and wrapped into
		// 0 to 1 by the modulo. The result is centred and scaled to ±47.5% of half the screen
		// height. Example: from 0.3, a step of 0.4 gives 0.7, so +0.2·RandomLen. A next step of
		// 0.5 gives 1.2, which wraps to 0.2, so −0.3·RandomLen.
		float Random = UnityEngine.Random.Range(0.1f, 0.9f);
		float tempRandomMin = 0.25f;
		float tempRandomMax = 0.6f;
		float RandomLen = HalfHeight * 0.95f;
		for (int i = 0; i < _amout; i++)
		{
			float OffsetRandom = UnityEngine.Random.Range(tempRandomMin, tempRandomMax);
			int flag = 1;
			float jj = UnityEngine.Random.Range(0, 100);
			Random += flag * OffsetRandom;
			float tempFloat = (Random * 100) % 100 / 100;
			Random = tempFloat;
			tempFloat = tempFloat - 0.5f;
			float PosRandom = RandomLen * tempFloat;
			mMoveYList.Add(PosRandom);
		}
	}

	/// <summary>
	/// The RandomAtk motion-end handler raises the counter when this move arrives. With no targets
	/// left, the counter is raised at once so the step does not stall.
	/// </summary>
	protected void MoveStateRandom_Init()
	{
		mTempMoveStep = mMoveStep;

		if (mMoveYList.Count > 0)
		{
			float ToPos = mMoveYList[0];
			mMoveYList.RemoveAt(0);
			mBossMove.YMoveToPos(ToPos, 0.5f, EaseType.linear);
		}
		else
		{
			mMoveStep++;
		}
	}

	protected bool MoveStateRandom_Update()
	{
		if (mMoveStep > mTempMoveStep)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The shot itself comes from the subclass's StartToSingleShoot. The update returns true, so
	/// the pipe moves on straight away.
	/// </summary>
	protected void RandomAttack_Init()
	{
		StartToSingleShoot();
	}

	protected bool RandomAttack_Update()
	{
		return true;
	}

	//平分射击
	public void StartToAverageShoot(int _amout, bool _isPlayAnimation = true, float _pauseTime = 0)
	{
		mNowMoveType = eBossMoveType.AverageAtk;
		mAveragePauseTime = _pauseTime;
		mIsPlayAnimation = _isPlayAnimation;
		// Targets come from the main player's current camera-space height.
		CountAveragePos(_amout);
		mThreadNetPipe.Reset();
		//第一步移动------------------------------------
		ThreadExtendMethod stp0 = new ThreadExtendMethod(new ThreadExtendMethodStart(MoveState1_MoveToFirst), new ThreadExtendMethodUpdate(MoveState1_MoveToFirstUpdate));
		// Moves to the first target while mAverageState is 0. The first motion end only sets it to
		// 1, which completes this step, so later motion ends count as moves.
		mThreadNetPipe.Push(0, stp0);
		//前进
		ThreadSingleMethod stp1 = new ThreadSingleMethod(new ThreadExtendMethodStart(MoveXForward));
		mThreadNetPipe.Push(0, stp1);
		//定身
		ThreadTimer st2 = new ThreadTimer(0.4f);
		mThreadNetPipe.Push(0, st2);
		//发射动画
		if (mIsPlayAnimation)
		{
			ThreadExtendMethod stpAni = new ThreadExtendMethod(new ThreadExtendMethodStart(MoveStateAnimation_Init), new ThreadExtendMethodUpdate(MoveStateAnimation_Update));
			mThreadNetPipe.Push(0, stpAni);
			//await
			ThreadTimer stp3 = new ThreadTimer(0.2f);
			mThreadNetPipe.Push(0, stp3);
		}
		//----------------------------------------------
		for (int i = 0; i < mMoveYList.Count; i++)
		{
			if (mAveragePauseTime > 0.0001f)
			{
				ThreadTimer stp5 = new ThreadTimer(mAveragePauseTime);
				mThreadNetPipe.Push(0, stp5);
			}
			ThreadExtendMethod stp3 = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateAttack_Init), new ThreadExtendMethodUpdate(this.MoveStateAttack_Update));
			mThreadNetPipe.Push(0, stp3);
		}
		//最终动作------------------------------------------
		if (mIsPlayAnimation)
		{
			ThreadExtendMethod stpEnd = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateEnd_Init), new ThreadExtendMethodUpdate(this.MoveStateEnd_Update));
			mThreadNetPipe.Push(0, stpEnd);
		}

		// mAverageState is reset so the first motion end of this pattern counts as arrival at the
		// first target.
		mMoveStep = 0;
		mAverageState = 0;
		ExecuteBehavior(eEliteAnimationType.ToIdle);
		mThreadNetPipe.Start();
	}

	protected void MoveState1_MoveToFirst()
	{
		// Needs at least one target; ExecuteBulletOutType keeps the amount at 1 or more.
		mBossMove.YMoveToPos(mMoveYList[0], 0.75f, EaseType.linear);
		mMoveYList.RemoveAt(0);
	}

	protected bool MoveState1_MoveToFirstUpdate()
	{
		if (mAverageState == 1)
		{
			return true;
		}
		return false;
	}

	protected void MoveStateAnimation_Init()
	{
		mIsShootAnimationEvent = false;
		ExecuteBehavior(eEliteAnimationType.StartToAtk);
	}

	protected bool MoveStateAnimation_Update()
	{
		return true;
	}

	/// <summary>
	/// The snapshot is taken before the move starts, so only this move's motion end completes the
	/// step.
	/// </summary>
	protected void MoveStateAttack_Init()
	{
		mTempMoveStep = mMoveStep;

		StartToSingleShoot();
		if (mMoveYList.Count > 0)
		{
			float ToPos = mMoveYList[0];
			mMoveYList.RemoveAt(0);
			mBossMove.YMoveToPos(ToPos, 0.65f, EaseType.linear);
		}
		else
		{
			mMoveStep++;
		}
	}

	protected bool MoveStateAttack_Update()
	{
		if (mMoveStep > mTempMoveStep)
		{
			return true;
		}
		return false;
	}

	protected void MoveStateEnd_Init()
	{
		ExecuteBehavior(eEliteAnimationType.EndToAtk);
	}

	protected bool MoveStateEnd_Update()
	{
		return true;
	}

	//--几阳射击-------------------------------------
	protected void CountAveragePos(int _amout)
	{
		mMoveYList.Clear();
		Vector3 SpritePos = mSpritePair.mRoot.transform.position;
		Vector3 CameraSpacePos = mCameraObj.transform.InverseTransformPoint(SpritePos);
		// Splits the screen height into amount+1 bands and lines targets up downward from half a
		// screen minus one band. For height 800 and 3 shots: band 200, MaxPos 200, targets 200, 0
		// and −200. If the player's Y is within two bands of MaxPos, the column shifts up half a
		// band (300, 100, −100). The MinPos check shifts it down half a band.
		int temp = _amout + 1;
		float BetweenPos = DisplayTool.mScreenHeight / temp;
		float MaxPos = DisplayTool.mScreenHeight * 0.5f - BetweenPos;
		float MinPos = BetweenPos * _amout;

		if (Mathf.Abs(CameraSpacePos.y - MaxPos) < BetweenPos * 2)
		{
			MaxPos += BetweenPos * 0.5f;
		}
		if (Mathf.Abs(CameraSpacePos.y - MinPos) < BetweenPos * 2)
		{
			MaxPos -= BetweenPos * 0.5f;
		}
		for (int i = 0; i < _amout; i++)
		{
			float YPos = MaxPos - i * BetweenPos;
			mMoveYList.Add(YPos);
		}
	}

	//--射击点-----------------------------------------
	//前进
	protected void MoveXForward()
	{
		mBossMove.GotoXForward(0.5f);
	}

	//往返移动
	protected void MoveXToAndBack()
	{
		mBossMove.GotoXToAndFro();
	}

	/// <summary>
	/// Registered in Create as the pipe's callback. In follow mode it repeats until mMoveStep
	/// reaches the requested count: with 3, the third finished shot ends the pattern. Until then
	/// the 1.5 s timer restarts and the boss re-aims at the player.
	/// </summary>
	protected void AttackEnd(ThreadNetPipe _netPipe)
	{
		if (mNowMoveType == eBossMoveType.FollowAtk)
		{
			if (mMoveStep >= mAttackMoveTimes)
			{
				AtkEndEvent();
			}
			else
			{
				mTimetick.Init(1.5f, new TimeCallBack(ShootTimeEnd), 1, false);
				mTimetick.Start();

				CountFollowPos();
			}
		}
		else
		{
			AtkEndEvent();
		}
	}

	/// <summary>
	/// Ends the pattern: X back-and-forth move, return to random wandering, then the GroupShootEnd
	/// hook for subclasses.
	/// </summary>
	protected void AtkEndEvent()
	{
		mNowMoveType = eBossMoveType.None;
		MoveXToAndBack();

		StartToRandomMove();

		GroupShootEnd();
	}

	//-------------------------------------------------------------------
	[EventMethod(GameEvent.Entity_MotionMoveEnd)]
	protected void MotionMoveEndEvent(Event_Entity_MotionMoveEnd _event)
	{
		// Each Y move's arrival drives the current pattern; None and other types ignore it.
		switch (mNowMoveType)
		{
			case eBossMoveType.FollowAtk:
				{
					// The timer has fired since the last shot. A fresh pipe is built: optional
					// start animation, 0.2 s wait, optional delay, shot, optional end animation.
					if (mMoveStep > mTempMoveStep)
					{
						mTempMoveStep = mMoveStep;
						mThreadNetPipe.Reset();
						if (mIsPlayAnimation)
						{
							ThreadExtendMethod stpAni = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateAnimation_Init), new ThreadExtendMethodUpdate(this.MoveStateAnimation_Update));
							mThreadNetPipe.Push(0, stpAni);
						}
						ThreadTimer stp3 = new ThreadTimer(0.2f);
						mThreadNetPipe.Push(0, stp3);
						if (mAveragePauseTime > 0.0001f)
						{
							ThreadTimer st5 = new ThreadTimer(mAveragePauseTime);
							mThreadNetPipe.Push(0, st5);
						}
						ThreadExtendMethod stp2 = new ThreadExtendMethod(new ThreadExtendMethodStart(this.RandomAttack_Init), new ThreadExtendMethodUpdate(this.RandomAttack_Update));
						mThreadNetPipe.Push(0, stp2);
						if (mIsPlayAnimation)
						{
							ThreadExtendMethod stpEnd = new ThreadExtendMethod(new ThreadExtendMethodStart(this.MoveStateEnd_Init), new ThreadExtendMethodUpdate(this.MoveStateEnd_Update));
							mThreadNetPipe.Push(0, stpEnd);
						}
						mThreadNetPipe.Start();
					}
					else
					{
						// Arrived before the timer fired: wait 0.3 s, then re-aim at the player's
						// current height.
						mPauseTime.Init(0.3f, new TimeCallBack(PauseTimeTickEnd), 1, false);
						mPauseTime.Start();
					}
				}
				break;
			case eBossMoveType.AverageAtk:
				{
					if (mAverageState == 0)
					{
						mAverageState = 1;
					}
					else if (mAverageState == 1)
					{
						mMoveStep++;
					}
				}
				break;
			case eBossMoveType.RandomAtk:
				{
					mMoveStep++;
				}
				break;
			case eBossMoveType.RandomMove:
				{
					CountRandomMovePos();
				}
				break;
		}
	}

	[EventMethod(GameEvent.BOSS_XMoveEnd)]
	protected void XMoveEndEvent(Event_BOSS_XMoveEnd _event)
	{
		// Only the first X arrival after Enter counts as the entrance finishing; later X moves are
		// ignored here.
		if (mIsFirstXIn)
		{
			mIsFirstXIn = false;
			ComeOutEnd();
		}
	}

	//-------------------------------------------------------------------------
	/**Interface*/
	public virtual void StartToExecuteBullet(SBS_BulletData _Bulletdata)
	{
		// Entry point for a bullet pattern: stores the data, starts the matching mode and plays
		// the boss attack sound.
		mShootData = _Bulletdata;
		ExecuteBulletOutType();
		ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_bossattack, false);
    }

	protected void ExecuteBulletOutType()
	{
		eBulletOutType mType = mShootData.mBulletOutType;
		int MaxAmout = mShootData.mMaxAmout;
		int MinAmout = mShootData.mMinAmout;
		if (MaxAmout <= 0) MaxAmout = 1;
		if (MinAmout <= 0) MinAmout = 1;
		// Amounts below 1 become 1, and the +1 makes the int Range include the max. For example,
		// min 0 and max 3 give 1 to 3 shots.
		int OutAmout = UnityEngine.Random.Range(MinAmout, MaxAmout + 1);
		// Start and end animations play only for BossPos1. The shot delay becomes the per-shot
		// pause in every mode.
		bool IsOutAnimation = mShootData.mAppearType == eBulletAppearPosType.BossPos1 ? true : false;

		mIsPlayAnimation = IsOutAnimation;
		mAveragePauseTime = mShootData.mShootDelayTime;

		// A type outside these three cases starts nothing.
		switch (mType)
		{
			case eBulletOutType.Average:
				{
					StartToAverageShoot(OutAmout, IsOutAnimation, mAveragePauseTime);
				}
				break;
			case eBulletOutType.Random:
				{
					StartToRandomShoot(OutAmout);
				}
				break;
			case eBulletOutType.PlayerPos:
				{
					StartToFollowMove(OutAmout);
				}
				break;
		}
	}

	/// <summary>
	/// Announces that the boss has arrived and starts its wandering; subclasses can extend this.
	/// </summary>
	protected virtual void ComeOutEnd()
	{
		Event_Game_BOSSComeOut _event = new Event_Game_BOSSComeOut();
		EventInterface.BroadCastEvent(_event);

		StartToRandomMove();
	}

	//------------------------------------------------------------------------
	/**IState*/
	public override void Create(SpriteBase _entity)
	{
		// Builds the pipe, timers and target list. Caches the main player and the camera root,
		// which are used to turn world positions into camera-space heights.
		base.Create(_entity);
		mThreadNetPipe = new ThreadNetPipe();
		mThreadNetPipe.AddCallBack(new ThreadPipeCallBack(this.AttackEnd));

		mSpriteUnit = _entity as SpriteUnit;
		mSpriteUnit.AddEventListener(this);
		mSpriteUnit.mAnimator.SetUpEventListen();
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mSpritePair = mUnit.mainPlayer;
		mMoveYList = new List<float>();
		mTimetick = new TimeTick();
		mPauseTime = new TimeTick();
		MHCameraMove moveHandle = ToolInterface.GetMoudleHandler<MHCameraMove>();
		mCameraObj = moveHandle.mCameraRoot;
	}

	public override bool CanExit(SpriteStateBase _data)
	{
		return true;
	}

	public override void Enter()
	{
		// The move handler is fetched here, so no pattern can start before Enter. The end of the
		// entrance X move is caught by XMoveEndEvent.
		mBossMove = mSpriteUnit.GetEntityHandler<EH_2DBossMove>();
		mIsFirstXIn = true;
		mBossMove.XReturnMoveStandardLine();
	}

	public override void Exit()
	{
		// Unregisters first so no event reaches the fields nulled below.
		mSpriteUnit.RemoveEventListener(this);
		mSpriteUnit = null;
		mTimetick.Destory();
		mTimetick = null;
		mBossMove = null;
		mPauseTime.Destory();
		mPauseTime = null;

		mMoveYList.Clear();
		mMoveYList = null;

		mThreadNetPipe.Destory();
		mThreadNetPipe = null;
	}

	public override void Update()
	{
		// Timer callbacks and pipe steps advance only through this per-frame call.
		base.Update();
		mTimetick.Update();
		mPauseTime.Update();
		mThreadNetPipe.Update();
	}

    /// <summary>
    /// Spreads _Count directions evenly across _maxangle degrees, then mirrors X. For 3 directions
    /// and 60 degrees the angles are −120, −90 and −60 before mirroring. A single direction is just
    /// Vector3.left.
    /// </summary>
    protected List<Vector3> GetLeftScatterDirect(int _Count, float _maxangle)
    {
        List<Vector3> mDirectList = new List<Vector3>();
        if (_Count == 1)
        {
            mDirectList.Add(Vector3.left);
        }
        else
        {
            float mBetweenAngle = _maxangle / (_Count - 1);
            for (int i = 0; i < _Count; i++)
            {
                float mAngle = i * mBetweenAngle;
                mAngle = mAngle - 90 - _maxangle * 0.5f;
                Vector3 mTDirect = GraphTools.GetDirectByAngle2D(mAngle);
                mTDirect.x = -mTDirect.x;
                mDirectList.Add(mTDirect);
            }
        }
        return mDirectList;
    }

    /// <summary>
    /// Places each point _distance from _pos along its direction from the fan.
    /// </summary>
    protected List<Vector3> GetLeftScatterPos(int _Count, float _maxangle, float _distance, Vector3 _pos)
    {
        List<Vector3> mPosList = new List<Vector3>();
        List<Vector3> mDirectList = GetLeftScatterDirect(_Count, _maxangle);
        for (int i = 0; i < _Count; i++)
        {
            Vector3 mDirect = mDirectList[i];
            Vector3 mTPos = _pos + mDirect * _distance;
            mPosList.Add(mTPos);
        }

        return mPosList;
    }
}
