/*
 * Runs one sprite's challenge as a state machine with four states: idle (0), first phase (1),
 * second phase (2) and ended (3). Activation comes from CreateEnd when the sprite's trigger is
 * already active, or from a trigger-sparkle event, and only when the game's challenge manager
 * accepts it. Phase 1 waits for the callback of the trigger objects' collection, or is skipped for
 * sparkle triggers. Phase 2 prepares object, jump-over or timed tracking and hands the challenge
 * to the manager. During phase 2, Update drives the visibility check, the timer and jump-over
 * tracking, and every success or failure path goes through State3End, which keeps a single result
 * and releases the challenge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挑战按钮的处理器
/// </summary>
public class EH_Challenge : SpriteHandler
{
    public MHCameraMove mCameraMove;
	public MHUnit mUnit;
    public MHGame mhGame;
    /// <summary>
    /// 刺激符状态: 0：空闲，1：第一阶段，2：第二阶段，3：结束
    /// </summary>
    protected int mState;
    /// <summary>
    /// 挑战结果: 1.挑战成功，2.挑战时间到，3：受到伤害，4：目标死亡
    /// </summary>
    protected int mResultState;
    /// <summary>
    /// 所属精灵
    /// </summary>
    public SpriteUnit mSpriteUnit;
    /// <summary>
    /// 标签记录
    /// </summary>
    public SBS_SpriteChallengeStamp mChallengeStamp;
    /// <summary>
    /// 触发器类型
    /// </summary>
    public eChallengeTriggerType mTriggerType;
    /// <summary>
    /// 挑战类型
    /// </summary>
    public eChallengeType mChallengeType;
    /// <summary>
    /// 追踪第一阶段触发物体
    /// </summary>
    protected UnitDeadCollection mUnitTriggerDeadCollect;
    /// <summary>
    /// 追踪第二阶段挑战物体
    /// </summary>
    protected UnitDeadCollection mUnitChallengeDeadCollect;
    /// <summary>
    /// 相关物体轮廓管理
    /// </summary>
    protected UnitOutLineCollection mUnitOutLineCollection;
    /// <summary>
    /// 挑战最大时间
    /// </summary>
    protected float mMaxTime;
    /// <summary>
    /// 剩余时间计算
    /// </summary>
    public TimeTick mTimeLeft;

    /// <summary>
    /// 上下跳挑战的中间精灵
    /// </summary>
    protected SpritePair mSprpair;
    /// <summary>
    /// 上下跳挑战需要跳跃的物品托管
    /// </summary>
    protected List<SpriteUnitOverJumpTray> mjumpOverList;
    /// <summary>
    /// 是否获得成功
    /// </summary>
    protected bool mIsAllover;

    /// <summary>
    /// Reused buffer for the stamps found by the current frame's raycast in UpdateHitJump. It is
    /// created in InitState2 for the jump-over type and cleared before each fill.
    /// </summary>
    private List<SpriteStampBase> mTempStampList;


    /// <summary>
    /// Stays 0 until State3End accepts the first ending from phase 2, then holds a value from 1 to
    /// 4 as listed on mResultState.
    /// </summary>
    public int ResultState { get { return mResultState; } }
    public float maxTime { get { return mMaxTime; } }

    /// <summary>
    /// Must run before CreateEnd, Update, the event handlers and Destory, because it sets the
    /// module handlers, collections and timer they use. Dead collections are built only for the
    /// ObjDead trigger and challenge types, so other types leave them null and the later null
    /// checks skip them.
    /// </summary>
    public void Init(SpriteUnit _unit, SBS_SpriteChallengeStamp _stamp)
    {
        mSpriteUnit = _unit;
        mChallengeStamp = _stamp;
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mhGame = ToolInterface.GetMoudleHandler<MHGame>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();

        mTriggerType = mChallengeStamp.mTriggerType;
        mChallengeType = mChallengeStamp.mChallengeType;
        //1.创建触发器物体的检测工具
        if (mTriggerType == eChallengeTriggerType.ObjDead)
        {
            mUnitTriggerDeadCollect = new UnitDeadCollection();
            mUnitTriggerDeadCollect.Initialize(mChallengeStamp.mTriggerObjs, DeadTriggerObjEvent);
        }
        //2.创建挑战物体的检测工具
        if (mChallengeType == eChallengeType.ObjDead)
        {
            mUnitChallengeDeadCollect = new UnitDeadCollection();
            mUnitChallengeDeadCollect.Initialize(mChallengeStamp.mChallengeObjs, DeadChallengeObjEvent);
        }

        //3.相关的物体轮廓工具创建
        mUnitOutLineCollection = new UnitOutLineCollection();
        mUnitOutLineCollection.Init();

        //4.初始化挑战时间
        mMaxTime = mChallengeStamp.mTimeLimit;
        // The timer is only created here. StartToTimeCount arms it later with mMaxTime.
        mTimeLeft = new TimeTick();
        mState = 0;
    }
    void Create()
    {
        // Called from Register, so the [EventMethod] handlers below are registered from then on.
        // Destory unregisters them.
        EventInterface.RegistEventListener(this);
    }
    /// <summary>
    /// 采集物死亡触发器
    /// </summary>
    public void DeadTriggerObjEvent()
    {
        //将第二阶段触发
        ChangeState(2);
    }
    /// <summary>
    /// Callback given to the challenge dead collection in Init. Its success ending only takes
    /// effect in phase 2, because State3End checks the state.
    /// </summary>
    public void DeadChallengeObjEvent()
    {
        //触发挑战成功触发器
        State3End(1);
    }
    /// <summary>
    /// 判断挑战能否激活
    /// </summary>
    /// <returns></returns>
    protected bool CheckCanActive()
    {
        // Passes on the manager's answer unchanged. A refusal keeps the challenge idle.
        if (mhGame.mChallengeMgr.ActiveChallenge(this))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 挑战终状态，将挑战重新归还到挑战管理器中
    /// </summary>
    protected void EndToActiveChallenge()
    {
        // Hands this challenge back to the manager, both after an accepted ending and after an
        // invalid state jump.
        mhGame.mChallengeMgr.ExitChallenge(this);
    }
    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="_State"></param>
    protected void ChangeState(int _State)
    {
        // Only the next state is accepted, for example 1 to 2. A skip such as 0 to 2 logs an
        // error, returns the challenge to the manager and leaves mState unchanged.
        if (mState + 1 != _State)
        {
            Debug.LogError("挑战的状态转换出现错误!");
            EndToActiveChallenge();
            return;
        }
        mState = _State;
        switch (mState)
        {
            case 1:
                InitState1();
                break;

            case 2:
                InitState2();
                break;
        }
    }

    /// <summary>
    /// 第一阶段初始化
    /// </summary>
    protected void InitState1()
    {
        // Sparkle triggers have no objects to wait for, so phase 1 is skipped: mState is set to 2
        // directly, bypassing ChangeState, and phase 2 starts at once.
        if (mTriggerType == eChallengeTriggerType.Sparkle)
        {
            mState = 2;
            InitState2();
            return;
        }
        //开启第一触发器物品的轮廓显示
        if (mUnitTriggerDeadCollect != null)
        {
            // From here, the trigger collection's callback DeadTriggerObjEvent moves the challenge
            // on to phase 2.
            mUnitTriggerDeadCollect.Create();

            mUnitOutLineCollection.AddSpritesOutLine(mUnitTriggerDeadCollect.mSpriteList, mChallengeStamp.mLogicType);
        }
    }
    /// <summary>
    /// 第二阶段初始化
    /// </summary>
    protected void InitState2()
    {
        // Each type prepares its own tracking. After the switch, every type is started with the
        // manager.
        switch (mChallengeType)
        {
            case eChallengeType.ObjDead:
                //开启挑战物品的检测工具
                if (mUnitChallengeDeadCollect != null)
                {
                    mUnitChallengeDeadCollect.Create();

                    mUnitOutLineCollection.AddSpritesOutLine(mUnitChallengeDeadCollect.mSpriteList, mChallengeStamp.mLogicType);
                }
                break;
            case eChallengeType.OverHitJump:
                // Jump-over tracking is rebuilt from scratch each time phase 2 starts.
                mIsAllover = false;
                mSprpair = mUnit.mainPlayer;
                mjumpOverList = new List<SpriteUnitOverJumpTray>();
                mTempStampList = new List<SpriteStampBase>();
                //创建需要跳跃的物品附加跳跃器
                for (int i = 0; i < mChallengeStamp.mChallengeObjs.Length; i++)
                {
                    GameObject root = mChallengeStamp.mChallengeObjs[i];
                    // Null entries and objects without a SpriteStampBase are logged and skipped,
                    // so mjumpOverList can be shorter than mChallengeObjs. If the list ends up
                    // empty, the first UpdateHitJump marks everything as passed.
                    if (root == null)
                    {
                        Debug.LogError("挑战数组里面有null值");
                        continue;
                    }
                    SpriteStampBase stamp = root.GetComponent<SpriteStampBase>();
                    if (stamp == null)
                    {
                        Debug.LogError("角色身上脚本不存在SpriteStampBase， name：" + root.name);
                        continue;
                    }
                    SpriteUnitOverJumpTray temptray = new SpriteUnitOverJumpTray();
                    temptray.mStamp = stamp;
                    temptray.mUnit = stamp.mOwner;
                    temptray.mState = 0;
                    mjumpOverList.Add(temptray);

                    //轮廓托管
                    mUnitOutLineCollection.AddSpriteOutLine(stamp.mOwner, mChallengeStamp.mLogicType);
                }
                break;
            // Timed challenges need no tracking. Their outcome comes from the timer and from
            // damage events.
            case eChallengeType.InTimeHurt:
                break;
        }
        //开启挑战
        mhGame.mChallengeMgr.StartToPlayChallenge(this);
    }
    /// <summary>
    /// 开启时间倒流记录
    /// </summary>
    public void StartToTimeCount()
    {
        // Arms the countdown with mMaxTime and TimeTickEnd as its callback. The timer only
        // advances through Update while in phase 2.
        mTimeLeft.Init(mMaxTime, TimeTickEnd, 1, false);

        mTimeLeft.Start();
    }

    /// <summary>
    /// 挑战第三阶段挑战结束
    /// </summary>
    /// <param name="_endState"></param>
    protected void State3End(int _endState)
    {
        // Outlines are cleared on every call, even when the guard below rejects the ending.
        mUnitOutLineCollection.Exit();
        //只有第二阶段才能转换到第三阶段
        if (mResultState == 0 && mState == 2)
        {
            mState = 3;
            mResultState = _endState;
            switch (mResultState)
            {
                case 1:
                    ShowChallengeSuccess();
                    break;
                case 2:
                case 3:
                case 4:
                    ShowChallengeFailed();
                    break;
            }
            // Every accepted ending, success or failure, returns the challenge to the manager.
            EndToActiveChallenge();

        }
    }
    /// <summary>
    /// 计时器结束
    /// </summary>
    /// <param name="_tt"></param>
    protected void TimeTickEnd(TimeTick _tt)
    {
        // For InTimeHurt, lasting until the timer ends is the goal, so the timeout counts as
        // success (1). For every other type it is a failure (2).
        if (mChallengeType == eChallengeType.InTimeHurt)
        {
            State3End(1);
        }
        else
        {
            State3End(2);
        }
    }

    /// <summary>
    ///  VFX表示挑战成功
    /// </summary>
    protected void ShowChallengeSuccess()
    {

    }
    protected void ShowChallengeFailed()
    {
        // Only ObjDead challenges have a challenge collection to tear down on failure.
        if (mUnitChallengeDeadCollect != null)
        {
            //挑战物品，挑战失败对挑战物品进行毁灭
            mUnitChallengeDeadCollect.Destory();
        }
    }
    /// <summary>
    /// 更新上下跳挑战
    /// </summary>
    protected void UpdateHitJump()
    {
        //两个点之间的距离
        Vector3 tempManPos = mSprpair.mManPlayer.mRoot.transform.position;
        // The distance between the two player roots sets both the ray length and the closeness
        // check used once every tray is passed.
        Vector3 tempWomanPos = mSprpair.mWomanPlayer.mRoot.transform.position;
        float tempPosDistance = Vector3.Distance(tempWomanPos, tempManPos);

        if (!mIsAllover)
        {
            Vector3 tempPosDir = (tempWomanPos - tempManPos).normalized;
            // The ray runs from the man toward the woman over exactly their distance, so only
            // objects lying between them are hit.
            mTempStampList.Clear();
            //获取肚子上的所有的包含的SpriteStampBase的刺激符(先计算collider，然后在考虑角色身上本身就有trigger的情况)
            RaycastHit2D[] tempHits = Physics2D.RaycastAll(tempManPos, tempPosDir, tempPosDistance);
            // A hit counts through its own SpriteStampBase or, failing that, through the stamp
            // linked from a TriggerColliderStamp. Hits with neither are ignored.
            for (int i = 0; i < tempHits.Length; i++)
            {
                GameObject root = tempHits[i].transform.gameObject;
                SpriteStampBase stamp = root.GetComponent<SpriteStampBase>();
                if (stamp == null)
                {
                    //获取角色身上的trigger触发器（TriggerColliderStamp.mSpriteStampBase）
                    TriggerColliderStamp tempColliderStamp = root.GetComponent<TriggerColliderStamp>();
                    if (tempColliderStamp == null)
                    {
                        continue;
                    }
                    else
                    {
                        stamp = tempColliderStamp.mSpriteStampBase;
                    }
                }
                mTempStampList.Add(stamp);
            }
            //比较结果
            for (int i = 0; i < mjumpOverList.Count; i++)
            {
                SpriteUnitOverJumpTray temptray = mjumpOverList[i];
                // Trays already passed (state 2) are final. The others are flagged for this frame:
                // state 0 becomes 1 when its stamp first lies on the line, and state 1 stays 1
                // while it is still on the line.
                if (temptray.mState == 2)
                {
                    continue;
                }
                temptray.mIsCheck = false;
                for (int j = 0; j < mTempStampList.Count; j++)
                {
                    SpriteStampBase tempstamp = mTempStampList[j];
                    if (temptray.mStamp == tempstamp)
                    {
                        if (temptray.mState == 0)
                        {
                            temptray.mIsCheck = true;
                            temptray.mState = 1;
                        }
                        else if (temptray.mState == 1)
                        {
                            temptray.mIsCheck = true;
                        }
                        break;
                    }
                }
            }
            //检查是否获得挑战成功
            int getNumer = 0;
            for (int i = 0; i < mjumpOverList.Count; i++)
            {
                SpriteUnitOverJumpTray temptray = mjumpOverList[i];
                // A tray in state 1 that is no longer on the line has been passed and becomes 2.
                // Example with two trays: in frame A the line crosses tray 1 (0 to 1), and in
                // frame B it no longer does (1 to 2). Once tray 2 does the same, the count reaches
                // 2 and mIsAllover is set.
                if (temptray.mState == 1 && !temptray.mIsCheck)
                {
                    temptray.mState = 2;
                }
                if (temptray.mState == 2)
                {
                    getNumer++;
                }
            }

            // An empty tray list also matches here, since 0 equals 0.
            if (getNumer == mjumpOverList.Count)
            {
                mIsAllover = true;
            }
        }
        else
        {
            //在肚子两个中间距离再做一次判定,进行挑战成功的通知
            if (tempPosDistance <= 80f)
            {
                // After every tray is passed, the raycast stops and success needs the two roots
                // within 80 units of each other.
                State3End(1);
            }
        }
    }
    /// <summary>
    /// 检查目标是否可见
    /// </summary>
    protected void UpdateTargetVisibal()
    {

        // Only ObjDead challenges have a challenge collection; other types skip this check.
        if (mUnitChallengeDeadCollect != null)
        {

            List<SpriteBase> tempbaselist = mUnitChallengeDeadCollect.mSpriteList;

            bool isShow = false;
            for (int i = 0; i < tempbaselist.Count; i++)
            {
                GameObject tempobj = tempbaselist[i].mRoot;
                // A null root counts as still showing. The challenge ends with 4 only when every
                // root exists and is inactive in the hierarchy, or when the list is empty.
                if (tempobj == null)
                {
                    isShow = true;
                    break;
                }
                if (tempbaselist[i].mRoot.activeInHierarchy)
                {
                    isShow = true; break;
                }
            }
            if (!isShow)
            {
                State3End(4);
            }
        }
    }



    /// <summary>
    /// 触发刺激符
    /// </summary>
    /// <param name="_trigger"></param>
    [EventMethod]
    protected void TriggerEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        // Activation happens only from idle. A refused request leaves mState at 0, so another
        // sparkle event can try again.
        if (mState == 0 && CheckCanActive())
        {
            ChangeState(1);
        }

    }

    /// <summary>
    /// 关卡结束事件
    /// </summary>
    /// <param name="_sectionend"></param>
    [EventMethod]
    protected void LevelEndEvent(Event_Game_LevelEnd _sectionend)
    {
        // Only a running phase 2 challenge is ended; idle or phase 1 challenges are left as they
        // are.
        if (mState == 2)
        {
            State3End(4);
        }
    }

    /// <summary>
    /// 血量变化
    /// </summary>
    /// <param name="_trigger"></param>
    [EventMethod]
    protected void PlayerHurtEvent(Event_State_HpChange _trigger)
    {
        //只是用于掉血
        if (_trigger.mHpChange < 0 && mState == 2)
        {
            // Only an HP loss during phase 2 counts. With mNoDamage set, any challenge type fails
            // with 3; without it, only OverHitJump and InTimeHurt do, so ObjDead ignores damage.
            if (mChallengeStamp.mNoDamage)
            {
                State3End(3);
            }
            else
            {
                switch (mChallengeType)
                {
                    case eChallengeType.OverHitJump:
                    case eChallengeType.InTimeHurt:
                        State3End(3);
                        break;
                }
            }
        }
    }

    #region SpriteHandler中的接口继承
    /// <summary>
    /// 获取数据处理结束调用，在此开启检测功能
    /// </summary>
    public override void CreateEnd()
    {
        // Activates right away when the sprite's trigger is already active; otherwise activation
        // waits for the sparkle event.
        if (mSpriteUnit.mTriggerActive)
        {
            if (CheckCanActive())
            {
                ChangeState(1);
            }
        }

    }
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        Create();
    }
    public override void Destory()
    {
        base.Destory();
        // A running challenge is ended with 4 before teardown, so the manager gets it back while
        // mhGame and the outline collection still exist.
        if (mState == 2)
        {
            State3End(4);
        }
        EventInterface.UnRegistEventListener(this);
        mUnitOutLineCollection.Destory();
        mUnitOutLineCollection = null;
        mSpriteUnit = null;
        if (mUnitTriggerDeadCollect != null)
        {
            mUnitTriggerDeadCollect.Destory();
            mUnitTriggerDeadCollect = null;
        }
        if (mUnitChallengeDeadCollect != null)
        {
            mUnitChallengeDeadCollect.Destory();
            mUnitChallengeDeadCollect = null;
        }

        mSprpair = null;
        if (mjumpOverList != null)
        {
            mjumpOverList.Clear();
            mjumpOverList = null;
        }
        if (mTempStampList != null)
        {
            mTempStampList.Clear();
            mTempStampList = null;
        }
        // There is no null check here, so Init must have created the timer before Destory runs.
        mTimeLeft.Destory();
        mTimeLeft = null;
    }
    public override void Update()
    {
        // Per-frame work happens only in phase 2. If the visibility check ends the challenge, the
        // timer and jump checks still run this frame, but State3End ignores any further endings.
        if (mState == 2)
        {
            UpdateTargetVisibal();

            if (mTimeLeft != null)
            {
                mTimeLeft.Update();
            }
            if (mChallengeType == eChallengeType.OverHitJump)
            {
                UpdateHitJump();
            }
        }
    }
    #endregion
}
/// <summary>
/// 上下跳挑战托管对象
/// </summary>
public class SpriteUnitOverJumpTray
{
    /// <summary>
    /// 刺激符
    /// </summary>
    public SpriteStampBase mStamp;
    /// <summary>
    /// 托管精灵
    /// </summary>
    public SpriteUnit mUnit;
    /// <summary>
    /// 挑战状态 0：还未获取，1：正在获取，2：已经获取
    /// </summary>
    public int mState;
    /// <summary>
    /// 是否检查过正确
    /// </summary>
    public bool mIsCheck;
}
