/*
 * Moves a pair of sprites by steering two control nodes along scripted paths and making each
 * sprite chase its node every tick. ChangeState picks a motion mode by installing a step delegate
 * (mExcuteMove), which positions the control nodes, and usually a sync delegate (mSyncMove), which
 * drags the sprites toward them. Update calls UpdateMove, which advances the shared timer mExeTime
 * and runs both delegates while mNowType is not None. Finite modes set mNowType to None when they
 * finish and fire their end callback once. Init looks up child nodes under mEntity.mRoot, so that
 * root must exist before Init runs.
 */
using UnityEngine;
using DevTools;
using System;

/// <summary>
/// Owns the two ControlPos targets and the per-mode tuning values; every mode reads and writes the
/// same shared fields, so only one mode is active at a time.
/// </summary>
public class EH_PairMotion : SpriteHandler
{
    protected MHGlobalData mGlobalData;
    //控制器
    protected ADSampleMgr mAdMgr;

    //人物
    protected SpritePlayer mManPlayer;
    protected SpritePlayer mWomanPlayer;

    /// <summary>
    /// Parent node that ResetFormSprint hands to SetParent for both players.
    /// </summary>
    protected GameObject mRotateDir;
    /// <summary>
    /// Node spun about the X axis while sprinting; it is reset to identity when sprint starts and
    /// when it is undone.
    /// </summary>
    protected GameObject mRotateSelf;
    //当前类型
    protected ePairMoveType mNowType;
    /// <summary>
    /// Filled by Register with the registered sprite's root.
    /// </summary>
    protected GameObject mMoveRoot;
    //当前动作执行
    protected MotionTypeDelete mExcuteMove;
    //当前动作执行
    protected MotionTypeDelete mSyncMove;
    /// <summary>
    /// Undo hook set only by StartSpint; ChangeState runs it before any switch, and it clears
    /// itself, so it runs at most once per sprint.
    /// </summary>
    protected MotionTypeDelete mResetFormSprint;
    //执行结束回调
    protected MotionTypeDelete mEndCallBack;
    //运动时间控制
    protected float mExeTime;
    //是否需要对齐
    protected bool mIsNeedFiexLoction;
    //遥杆速度
    protected float mButtonSpeed;
    //nomalfly适配器
    protected ADCollector mADCNormalfly;

    /**************************************/
    //控制点
    public ControlPos mControl1 = new ControlPos();
    //控制点
    public ControlPos mControl2 = new ControlPos();

    //水平摆动幅度
    protected float mnormalflySwingWide = 150;
    //摆动时间
    protected float mnormalflyTime = 1.2f;
    //sprint摆动幅度
    protected float mSprintSwingWide = 20;
    //sprint旋转速度
    protected float mSprintRotateSpeed = 30f * 60f;

    //垂直中段幅度
    protected float mMidAtkSpeed = 800;

    //jump摆动幅度
    protected float mJumpSwingWide = 200 * 1.5f;
    //摆动时间
    protected float mJumpTime = 3.5f;
    //同步速度
    private float mSyncSpeed = 2200;
    //漂浮状态动作
    //动作时间
    protected float mFreeflyTime = 10;
    //摆动幅度
    protected float mFreeSwingWide = 80;

    /// <summary>
    /// Vertical offset of each node in free-fly, and also the height both nodes must pass before
    /// the free-fly loop begins.
    /// </summary>
    protected float mUpDownWide = 210;
    //恢复正常模式
    private float mAddAnagle = 0;
    /**************************************/

    private bool mIsLogicMoveEnd;
    /// <summary>
    /// Starting vertical step of a shrink jump, 6 + 6 * 1.5 = 15 units per tick; HandleRotateFollow
    /// also uses it as the full-tilt reference.
    /// </summary>
    private float mForce;

    //本次移动中的速度
    protected float mRollMidSpeed;

    //是否停止移动plasyer
    protected bool mIsStopControlPosMove;

    //收缩跳的硬直速度
    private float mSolidHoldSpeed = 45;
    /// <summary>
    /// Must run before ChangeState, because every mode dereferences the players, the sampler and
    /// the control nodes found here.
    /// </summary>
    public void Init(SpritePlayer _man, SpritePlayer _woman)
    {
        mManPlayer = _man;
        mWomanPlayer = _woman;

        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mAdMgr = mGlobalData.mADSampleMgr;

        mNowType = ePairMoveType.None;
        mExcuteMove = null;
        // Path sampler shared by the normalfly, free-fly, jump and injure modes; they pass it a
        // fraction in [0,1) and read a node's local position and rotation.
        mADCNormalfly = mAdMgr.GetADCollector(eAnimationData.SinMove.ToString());
        mRotateDir = ToolsEx.FindScriptInChild<Transform>(mEntity.mRoot, "RotateDir").gameObject;
        mRotateSelf = ToolsEx.FindScriptInChild<Transform>(mEntity.mRoot, "RotateSelf").gameObject;

        //处理人和菲菲的引用
        GameObject ctrl1 = ToolsEx.FindScriptInChild<Transform>(mEntity.mRoot, "ManPos").gameObject;
        // Node 1 starts out following the man and node 2 the woman; PutInNearestPos may swap the
        // pairing when a mode starts.
        mControl1.mRoot = ctrl1;
        mControl1.mFollowSprite = mManPlayer;

        GameObject ctrl2 = ToolsEx.FindScriptInChild<Transform>(mEntity.mRoot, "WommanPos").gameObject;
        mControl2.mRoot = ctrl2;
        mControl2.mFollowSprite = mWomanPlayer;
    }

    /// <summary>
    /// Types with no case here leave the current delegates running. _endBack is kept only by
    /// midatk, jump, shrinkJump, rollmid and injureBreak.
    /// </summary>
    public void ChangeState(ePairMoveType _type, MotionTypeDelete _endBack = null)
    {
        //切换状态  位置可能要复原
        if (mResetFormSprint != null)
        {
            // Undo any sprint before the new mode repositions the nodes.
            mResetFormSprint();
        }
        switch (_type)
        {
            case ePairMoveType.idle:
                StartPreFreefly();
                break;
            case ePairMoveType.EndIdle:
                EndFreefly();
                break;
            case ePairMoveType.normalfly:
                Startnormalfly();
                break;
            case ePairMoveType.sprint:
                StartSpint();
                break;
            case ePairMoveType.midatk:
                StartMidAtk(_endBack);
                break;
            case ePairMoveType.jump:
                StartJump(_endBack);
                break;
            case ePairMoveType.shrinkJump:
                StartShrinkJump(_endBack);
                break;
            case ePairMoveType.rollmid:
                StartRollMid(_endBack);
                break;
            case ePairMoveType.injureBreak:
                StartInjureBreak(_endBack);
                break;
            case ePairMoveType.dead:
                StartDeadRun();
                break;
        }
    }

    public void PlayAnimation(eAnimationState _state)
    {
        // Both sprites fade into the same animation state.
        mManPlayer.mAnimator.PlayAnimationFade(_state);
        mWomanPlayer.mAnimator.PlayAnimationFade(_state);
    }

    public void Stop()
    {
        // Clears only the type and the two delegates; mEndCallBack and mResetFormSprint keep their
        // values.
        mNowType = ePairMoveType.None;
        mExcuteMove = null;
        mSyncMove = null;
    }

    //恢复人和菲菲的相对位置
    public void SynchPlayerLocaltion()
    {
        // Teleports each sprite onto its node through the transform, with no easing and no
        // overshoot check.
        mControl1.mFollowSprite.mRoot.transform.position = mControl1.mRoot.transform.position;
        mControl2.mFollowSprite.mRoot.transform.position = mControl2.mRoot.transform.position;
    }

    private void UpdateMove()
    {
        // None means idle: the timer stops and no delegate runs.
        if (mNowType == ePairMoveType.None)return;

        // The timer advances before the step, so the first tick after ResetData already sees one
        // fixed delta.
        mExeTime += TimeMgr.fiexeddeltaTime;
        if (mExcuteMove != null)
        {
            // The step runs before the sync, so the sprites chase targets placed in this same
            // tick.
            mExcuteMove();
        }
        if (mSyncMove != null)
        {
            mSyncMove();
        }
    }

    //重置运动数据
    private void ResetData()
    {
        // Only the timer is reset; each Start method sets up its own per-node state.
        mExeTime = 0;
    }

    /// <summary>
    /// 给aniamtions赋新值时需要最优的匹配
    /// </summary>
    private void PutInNearestPos()
    {
        // Runs once after each mode start, because every Start method sets the flag and this
        // clears it.
        if (!mIsNeedFiexLoction) return;
        mIsNeedFiexLoction = false;
        float dis1 = Vector3.Distance(mControl1.mRoot.transform.position, mManPlayer.mRoot.transform.position);
        float dis2 = Vector3.Distance(mControl2.mRoot.transform.position, mManPlayer.mRoot.transform.position);
        // The node nearer to the man gets the man. For example, dis1 = 40 and dis2 = 300 keep the
        // default pairing; on a tie, node 1 gets the woman.
        if (dis1 < dis2)
        {
            mControl1.mFollowSprite = mManPlayer;
            mControl2.mFollowSprite = mWomanPlayer;
        }
        else
        {
            mControl1.mFollowSprite = mWomanPlayer;
            mControl2.mFollowSprite = mManPlayer;
        }

    }

    /// <summary>
    /// 同步两个精灵的位置
    /// </summary>
    private void SynchronizationPlayerMove()
    {
        // Positions move first, the pairing is fixed second, and rotations follow the new pairing.
        HandleActionSyncAbs(mControl1);
        HandleActionSyncAbs(mControl2);
        //判断哪个采样节点离目标点进
        PutInNearestPos();
        HandleRotateSync(mControl1);
        HandleRotateSync(mControl2);
    }


    private void HandleRotateSync(ControlPos _comtrol)
    {
        Quaternion targetRotation = _comtrol.mRoot.transform.rotation;
        Quaternion nowRotation = _comtrol.mFollowSprite.mRoot.transform.rotation;
        // Turns at up to 1000 degrees per second, so a 90 degree gap closes in about 0.09 s.
        Quaternion newRotation = Quaternion.RotateTowards(nowRotation, targetRotation, 1000 * TimeMgr.fiexeddeltaTime);
        _comtrol.mFollowSprite.mRoot.transform.rotation = newRotation;
    }

    /// <summary>
    /// 同步位置
    /// </summary>
    private void HandleActionSyncAbs(ControlPos _comtrol)
    {
        //方向    世界下 RotateSelf
        Vector3 pos1 = _comtrol.mRoot.transform.position;
        Vector3 pos2 = _comtrol.mFollowSprite.mRoot.transform.position;
        // If sprite and node already coincide, Normalize yields a zero vector, so the sprite stays
        // put and the dot product below is 0, so there is no snap.
        Vector3 Direction = pos1 - pos2;
        Direction.Normalize();
        //移动
        Vector3 newpos = _comtrol.mFollowSprite.mRoot.transform.position;
        // Moves at mSyncSpeed (2200) units per second; at a delta of 0.02 that is 44 units per
        // tick.
        newpos += Direction * mSyncSpeed * TimeMgr.fiexeddeltaTime;
        //判断是否超过了偏移
        Vector3 diff = pos1 - newpos;
        diff.Normalize();
        float product = Vector3.Dot(Direction, diff);
        // A negative dot product means the step passed the target. For example, a target 30 units
        // away with a 44-unit step leaves diff pointing back, so the dot is -1 and x and y snap
        // onto the target.
        if (product < 0)//改变方向了
        {
            newpos.x = pos1.x;
            newpos.y = pos1.y;
        }
        // Moves through the 2D rigidbody rather than the transform, so only x and y reach the
        // physics body.
        _comtrol.mFollowSprite.mRigidbody2d.MovePosition(newpos);
    }

    /// <summary>
    /// Local-space variant of HandleActionSyncAbs: it moves the transform directly through
    /// HandleMoveActionCore and applies the same overshoot snap.
    /// </summary>
    private void HandleActionSync(ControlPos _comtrol)
    {
        //方向    世界下 RotateSelf
        Vector3 pos1 = _comtrol.mRoot.transform.localPosition;
        Vector3 pos2 = _comtrol.mFollowSprite.mRoot.transform.localPosition;
        Vector3 Direction = pos1 - pos2;
        Direction.Normalize();
        //移动
        HandleMoveActionCore(_comtrol.mFollowSprite.mRoot, Direction);
        //判断是否超过了偏移
        pos2 = pos1;
        Vector3 diff = pos2 - _comtrol.mFollowSprite.mRoot.transform.localPosition;
        diff.Normalize();
        float product = Vector3.Dot(Direction, diff);
        if (product < 0)//改变方向了
        {
            Vector3 pos3 = _comtrol.mFollowSprite.mRoot.transform.localPosition;
            pos3.x = pos2.x;
            pos3.y = pos2.y;
            _comtrol.mFollowSprite.mRoot.transform.localPosition = pos3;
        }
    }

    /// <summary>
    /// Adds mSyncSpeed * delta along _Direction to the local position, with no overshoot check of
    /// its own.
    /// </summary>
    private void HandleMoveActionCore(GameObject _player, Vector3 _Direction)
    {
        Vector3 pos = _player.transform.localPosition;
        pos += _Direction * mSyncSpeed * TimeMgr.fiexeddeltaTime;
        _player.transform.localPosition = pos;
    }

    #region 开始生成路径
    /// <summary>
    /// Free-fly opening: the node that sits at or above the centre (judged by node 1) heads up and
    /// the other heads down, until MovePreFreeMovesHandler finds both past mUpDownWide.
    /// </summary>
    protected void StartPreFreefly()
    {
        mNowType = ePairMoveType.idle;
        mExcuteMove = MovePreFreeMovesHandler;
        mSyncMove = SynchronizationPlayerMove;
        if (mControl1.mRoot.transform.localPosition.y >= 0)
        {
            mControl1.mDir = 1;
            mControl2.mDir = -1;
        }
        else
        {
            mControl1.mDir = -1;
            mControl2.mDir = 1;
        }
        mControl1.mRoot.transform.localRotation = Quaternion.identity;
        mControl2.mRoot.transform.localRotation = Quaternion.identity;
        ResetData();
        mIsNeedFiexLoction = true;
    }

    /// <summary>
    /// 双人上下起来
    /// </summary>
    private void MoveUpAtk(ControlPos _cpos)
    {
        Vector3 pos1 = _cpos.mRoot.transform.localPosition;
        // Fixed 200 units per second along the node's mDir.
        float nexty = _cpos.mDir * 200 * TimeMgr.fiexeddeltaTime;
        pos1.y += nexty;
        _cpos.mRoot.transform.localPosition = pos1;
    }

    private void MovePreFreeMovesHandler()
    {
        bool isState1 = false;
        bool isState2 = false;
        MoveUpAtk(mControl2);
        MoveUpAtk(mControl1);
        if (mControl1.mDir > 0)
        {
            if (mControl1.mRoot.transform.localPosition.y > mUpDownWide)
            {
                isState1 = true;
            }
        }
        else
        {
            if (mControl1.mRoot.transform.localPosition.y < -mUpDownWide)
            {
                isState1 = true;
            }
        }
        if (mControl2.mDir > 0)
        {
            if (mControl2.mRoot.transform.localPosition.y > mUpDownWide)
            {
                isState2 = true;
            }
        }
        else
        {
            if (mControl2.mRoot.transform.localPosition.y < -mUpDownWide)
            {
                isState2 = true;
            }
        }
        // The handoff leaves mExeTime running, so the loop starts at whatever phase has already
        // elapsed.
        if (isState1 && isState2)
        {
            mExcuteMove = MoveFreeMovesHandler;
        }
    }

    /// <summary>
    /// Reverses the free-fly split: the directions point back toward the centre, and
    /// MoveEndFreeMovesHandler starts normalfly once node 1 crosses 0. mNowType stays idle during
    /// the return.
    /// </summary>
    protected void EndFreefly()
    {
        mNowType = ePairMoveType.idle;
        mExcuteMove = MoveEndFreeMovesHandler;
        mSyncMove = SynchronizationPlayerMove;
        if (mControl1.mRoot.transform.localPosition.y >= 0)
        {
            mControl1.mDir = -1;
            mControl2.mDir = 1;
        }
        else
        {
            mControl1.mDir = 1;
            mControl2.mDir = -1;
        }
        ResetData();
        mIsNeedFiexLoction = true;
    }

    /// <summary>
    /// Loops every mFreeflyTime (10 s); node 2 runs 30% (3 s) ahead of node 1 in phase.
    /// </summary>
    private void MoveFreeMovesHandler()
    {
        if (mExeTime > mFreeflyTime)//完成一个循环
        {
            mExeTime -= mFreeflyTime;
        }
        float time = mExeTime / mFreeflyTime;
        float percent = time - Mathf.Floor(time);
        GameObject targetnode = mADCNormalfly.Sample(percent);
        Vector3 pos1 = targetnode.transform.localPosition;
        // The sampled y becomes 81 * y plus mDir * 210. For example, y = 0.5 with mDir = 1 gives
        // 40.5 + 210 = 250.5. x keeps its unscaled sampled value.
        pos1.y += mControl1.mDir * mUpDownWide + mFreeSwingWide * pos1.y;
        mControl1.mRoot.transform.localPosition = pos1;
        mControl1.mRoot.transform.localRotation = Quaternion.identity;
        float time2 = mExeTime + mFreeflyTime * 0.3f;
        if (time2 > mFreeflyTime)//完成一个循环
        {
            time2 -= mFreeflyTime;
        }
        time = time2 / mFreeflyTime;
        percent = time - Mathf.Floor(time);
        targetnode = mADCNormalfly.Sample(percent);
        Vector3 pos2 = targetnode.transform.localPosition;
        pos2.y += mControl2.mDir * mUpDownWide + mFreeSwingWide * pos2.y;
        mControl2.mRoot.transform.localPosition = pos2;
        mControl2.mRoot.transform.localRotation = Quaternion.identity;
    }

    private void MoveEndFreeMovesHandler()
    {
        bool isState1 = false;
        MoveUpAtk(mControl2);
        MoveUpAtk(mControl1);
        // Only node 1 is tested; it is done once it crosses the centre line in its direction of
        // travel.
        if (mControl1.mDir < 0)
        {
            if (mControl1.mRoot.transform.localPosition.y < 0)
            {
                isState1 = true;
            }
        }
        else
        {
            if (mControl1.mRoot.transform.localPosition.y > 0)
            {
                isState1 = true;
            }
        }
        if (isState1)
        {
            Startnormalfly();
        }
    }

    /// <summary>
    /// 开始一字移动摆动
    /// </summary>
    protected void Startnormalfly()
    {
        mNowType = ePairMoveType.normalfly;
        mExcuteMove = MovePosHandler;
        mSyncMove = SynchronizationPlayerMove;
        ResetData();
        mIsNeedFiexLoction = true;
    }


    /// <summary>
    /// Horizontal swing with a period of mnormalflyTime (1.2 s), the curve scaled by 150. Node 2
    /// reads the curve mirrored in time (1 - percent).
    /// </summary>
    private void MovePosHandler()
    {
        if (mExeTime > mnormalflyTime)//完成一个循环
        {
            mExeTime -= mnormalflyTime;
        }
        float time = mExeTime / mnormalflyTime;
        float percent = time - Mathf.Floor(time);
        GameObject targetnode = mADCNormalfly.Sample(percent);
        float oriy_1 = mControl1.mRoot.transform.localPosition.y;
        Vector3 pos1 = targetnode.transform.localPosition;
        pos1 *= mnormalflySwingWide;
        float newy_1 = pos1.y;
        // A sign change of node 1's y between ticks means the two sprites crossed. For example, -3
        // then 5 gives -15 and plays the sound; a y of exactly 0 never triggers it.
        if (oriy_1 * newy_1 < 0)//表示人物交错了
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_intersect, false);
        }
        mControl1.mRoot.transform.localPosition = pos1;
        mControl1.mRoot.transform.localRotation = targetnode.transform.localRotation;
        targetnode = mADCNormalfly.Sample(1 - percent);//反向获取
        Vector3 pos2 = targetnode.transform.localPosition;
        pos2 *= mnormalflySwingWide;
        mControl2.mRoot.transform.localPosition = pos2;
        Quaternion qua2 = targetnode.transform.localRotation;
        // Node 2's rotation is built from node 1's new angles with z negated, so node 2 mirrors
        // node 1 and the sampled rotation read just above is fully overwritten.
        Vector3 rot = mControl1.mRoot.transform.localRotation.eulerAngles;
        rot.z = -rot.z;
        qua2.eulerAngles = rot;
        mControl2.mRoot.transform.localRotation = qua2;
    }

    /// <summary>
    /// Places the nodes 20 units above and below the centre and flips node 2 by 180 degrees about
    /// X. It also registers ResetFormSprint so the next ChangeState undoes the spin.
    /// </summary>
    protected void StartSpint()
    {
        mNowType = ePairMoveType.sprint;
        mExcuteMove = MoveSprintHandler;
        mSyncMove = SynchronizationPlayerMove;
        mResetFormSprint = ResetFormSprint;

        //重置位置
        mControl1.mRoot.transform.localPosition = new Vector3(0, mSprintSwingWide, 0);
        mControl2.mRoot.transform.localPosition = new Vector3(0, -mSprintSwingWide, 0);
        mControl1.mRoot.transform.localRotation = Quaternion.identity;
        mControl2.mRoot.transform.localRotation = Quaternion.identity;

        Quaternion rot = mControl2.mRoot.transform.localRotation;
        Vector3 tmplog = rot.eulerAngles;
        tmplog.x = 180;
        rot.eulerAngles = tmplog;
        mControl2.mRoot.transform.localRotation = rot;

        mRotateSelf.transform.localRotation = Quaternion.identity;
        mAddAnagle = 0;
        ResetData();
        mIsNeedFiexLoction = true;
    }

    private void ResetFormSprint()
    {
        // Hands both players to SetParent with mRotateDir before clearing the spin and the hook.
        SetParent(mManPlayer.mRoot, mRotateDir.transform);
        SetParent(mWomanPlayer.mRoot, mRotateDir.transform);
        mRotateSelf.transform.localRotation = Quaternion.identity;
        mResetFormSprint = null;
    }

    private void SetParent(GameObject go, Transform parent)
    {
    }

    /// <summary>
    /// rotation y
    /// </summary>
    private void MoveSprintHandler()
    {
        // The angle grows by 1800 degrees per second (30 * 60) with no wrap; AngleAxis accepts any
        // angle.
        mAddAnagle += 1f * mSprintRotateSpeed * TimeMgr.fiexeddeltaTime;
        Quaternion posAddQua = Quaternion.AngleAxis(mAddAnagle, Vector3.right);
        mRotateSelf.transform.localRotation = posAddQua;
    }

    /// <summary>
    /// Vertical dash through the centre: both nodes tilt 75 degrees toward the crossing and move
    /// toward the opposite side.
    /// </summary>
    protected void StartMidAtk(MotionTypeDelete _endBack)
    {
        mNowType = ePairMoveType.midatk;
        mExcuteMove = MidAtkHandler;
        mSyncMove = SynchronizationPlayerMove;
        mEndCallBack = _endBack;

        float dis = Vector3.Distance(mControl1.mRoot.transform.localPosition, mControl2.mRoot.transform.localPosition);
        float disnew = dis;
        // Speed is 600 plus a distance term. Nodes closer than 300 apart use 150, giving 750; at
        // 400 apart the term is 400 * 1.2 = 480, giving 1080.
        if (dis < mnormalflySwingWide * 2)
        {
            disnew = mnormalflySwingWide;
        }
        else
        {
            disnew = dis * 1.2f;
        }
        mMidAtkSpeed = 600 + disnew;


        Vector3 pos = mControl1.mRoot.transform.localPosition;
        // These are world Euler angles, and they are written back in world space below.
        Vector3 angle1 = mControl1.mRoot.transform.eulerAngles;
        Vector3 angle2 = mControl2.mRoot.transform.eulerAngles;
        if (pos.y >= 0)
        {
            mControl1.mDir = -1;
            mControl2.mDir = 1;
            angle1.z = -75;
            angle2.z = 75;
        }
        else
        {
            mControl1.mDir = 1;
            mControl2.mDir = -1;
            angle1.z = 75;
            angle2.z = -75;
        }
        mControl1.mMoveRange = 0;
        mControl2.mMoveRange = 0;
        mControl1.mRoot.transform.eulerAngles = angle1;
        mControl2.mRoot.transform.eulerAngles = angle2;
        ResetData();
        mIsNeedFiexLoction = true;
        mIsLogicMoveEnd = false;
    }

    /// <summary>
    /// Runs in two phases. First the nodes move until node 1 is 25 units past the centre. Then it
    /// waits until both sprites are within 15 world units in y of their nodes, and only then fires
    /// the callback.
    /// </summary>
    private void MidAtkHandler()
    {
        if (!mIsLogicMoveEnd)
        {
            MoveMidAtk(mControl1);
            MoveMidAtk(mControl2);

            if (mControl1.mDir < 0)
            {
                if (mControl1.mRoot.transform.localPosition.y < -25)
                {
                    mIsLogicMoveEnd = true;
                }
            }
            else
            {
                if (mControl1.mRoot.transform.localPosition.y > 25)
                {
                    mIsLogicMoveEnd = true;
                }
            }
        }

        if (mIsLogicMoveEnd)
        {
            bool state1 = CheckSpritePos(mControl1, 15);
            bool state2 = CheckSpritePos(mControl2, 15);
            if (state1 && state2)
            {
                mNowType = ePairMoveType.None;
                if (mEndCallBack != null)
                {
                    // The callback fires once, then is cleared.
                    mEndCallBack();
                    mEndCallBack = null;
                }
            }
        }
    }

    private void MoveMidAtk(ControlPos _cpos)
    {
        Vector3 pos1 = _cpos.mRoot.transform.localPosition;
        float nexty = _cpos.mDir * mMidAtkSpeed * TimeMgr.fiexeddeltaTime;
        pos1.y += nexty;
        _cpos.mRoot.transform.localPosition = pos1;
        // mMoveRange only accumulates distance travelled; it is reset at mode start.
        _cpos.mMoveRange += Mathf.Abs(nexty);
    }

    protected void StartJump(MotionTypeDelete _endBack)
    {
        mNowType = ePairMoveType.jump;
        mExcuteMove = MoveJumpHandler;
        mSyncMove = SynchronizationPlayerMove;
        mEndCallBack = _endBack;
        ResetData();
        mIsNeedFiexLoction = true;
    }

    /// <summary>
    /// Ends at half of mJumpTime (1.75 s), so only the first half of the curve (percent 0 to 0.5)
    /// is sampled, scaled by 300.
    /// </summary>
    private void MoveJumpHandler()
    {
        if (mExeTime >= mJumpTime * 0.5f)
        {
            mNowType = ePairMoveType.None;
            if (mEndCallBack != null)
            {
                mEndCallBack();
                mEndCallBack = null;
            }
            return;
        }

        float time = mExeTime / mJumpTime;
        float percent = time - Mathf.Floor(time);
        GameObject targetnode = mADCNormalfly.Sample(percent);
        Vector3 pos1 = targetnode.transform.localPosition;
        pos1 *= mJumpSwingWide;
        mControl1.mRoot.transform.localPosition = pos1;
        mControl1.mRoot.transform.localRotation = targetnode.transform.localRotation;
        targetnode = mADCNormalfly.Sample(1 - percent);//反向获取
        Vector3 pos2 = targetnode.transform.localPosition;
        pos2 *= mJumpSwingWide;
        mControl2.mRoot.transform.localPosition = pos2;
        Quaternion qua2 = targetnode.transform.localRotation;
        // Unlike normalfly, node 2 mirrors its own sampled rotation, not node 1's.
        Vector3 rot = qua2.eulerAngles;
        rot.z = -rot.z;
        qua2.eulerAngles = rot;
        mControl2.mRoot.transform.localRotation = qua2;
    }


    /// <summary>
    /// No sync delegate is set: MoveShrinkJumpHandler moves and rotates the sprites itself.
    /// </summary>
    protected void StartShrinkJump(MotionTypeDelete _endBack)
    {
        mNowType = ePairMoveType.shrinkJump;
        mExcuteMove = MoveShrinkJumpHandler;
        mSyncMove = null;
        mEndCallBack = _endBack;
        float baseforce = 6;
        baseforce += baseforce * 1.5f;
        mForce = baseforce;
        // The upper node starts with +15 and keeps rising while its mDir pulls it back down; the
        // lower node is the mirror image.
        if (mControl1.mRoot.transform.localPosition.y >= 0)//表示up刺出去了
        {
            mControl1.mDir = -1;
            mControl2.mDir = 1;
            mControl1.mDynamicSpeed = mForce;
            mControl2.mDynamicSpeed = -mForce;
        }
        else
        {
            mControl1.mDir = 1;
            mControl2.mDir = -1;
            mControl1.mDynamicSpeed = -mForce;
            mControl2.mDynamicSpeed = mForce;
        }
        mControl1.mMoveRange = 0;
        mControl2.mMoveRange = 0;
        ResetData();
        mIsNeedFiexLoction = true;
    }

    private void HandleRotateFollow(ControlPos _comtrol, float _force)
    {
        Quaternion targetRotation = new Quaternion();
        // Tilt is proportional to the remaining speed, capped at 50 degrees. For example, a speed
        // of 7.5 against a force of 15 gives 25 degrees, signed like the speed.
        float rang = Mathf.Abs(_comtrol.mDynamicSpeed / _force * 50);
        if (rang >= 50) rang = 50;
        if (_comtrol.mDynamicSpeed > 0)
        {
            targetRotation.eulerAngles = new Vector3(0, 0, rang);
        }
        else if (_comtrol.mDynamicSpeed < 0)
        {
            targetRotation.eulerAngles = new Vector3(0, 0, -rang);
        }
        // On the first tick the flag is still set, because PutInNearestPos runs later in the
        // handler, so the sprite only copies its world rotation into its local rotation.
        if (mIsNeedFiexLoction)
        {
            _comtrol.mFollowSprite.mRoot.transform.localRotation = _comtrol.mFollowSprite.mRoot.transform.rotation;
        }
        else
        {
            Quaternion nowRotation = _comtrol.mFollowSprite.mRoot.transform.rotation;
            Quaternion newRotation = Quaternion.RotateTowards(nowRotation, targetRotation, 1000 * TimeMgr.fiexeddeltaTime);
            _comtrol.mFollowSprite.mRoot.transform.localRotation = newRotation;
        }
    }

    private void MoveShrinkJumpHandler()
    {
        // Order matters: the nodes advance, the sprites tilt, then the sprites move, then the
        // pairing is fixed once.
        MoveShrinkJumpHold(mControl1);
        MoveShrinkJumpHold(mControl2);
        //返回最快姿态的方向进行旋转
        HandleRotateFollow(mControl1, mForce);
        HandleRotateFollow(mControl2, mForce);

        //默认会有向上的位移先进行处理
        HandleActionSyncAbs(mControl1);
        HandleActionSyncAbs(mControl2);
        //判断哪个采样节点离目标点进
        PutInNearestPos();

        bool isState1 = false;
        if (mControl1.mDir < 0)
        {
            if (mControl1.mRoot.transform.localPosition.y < -25)
            {
                isState1 = true;
            }
        }
        else
        {
            if (mControl1.mRoot.transform.localPosition.y > 25)
            {
                isState1 = true;
            }
        }
        // Finishes as soon as node 1 is 25 units past the centre, without waiting for the sprites
        // to arrive.
        if (isState1)
        {
            mNowType = ePairMoveType.None;
            if (mEndCallBack != null)
            {
                mEndCallBack();
                mEndCallBack = null;
            }
        }
    }

    private void MoveShrinkJumpHold(ControlPos _cpos)
    {
        // The speed changes by mDir * 45 units per second each tick, but it is added to y per tick
        // without a delta. At a delta of 0.02, 15 becomes 14.1 and y rises by 14.1.
        float dytime = _cpos.mDynamicSpeed;
        dytime += _cpos.mDir * mSolidHoldSpeed * TimeMgr.fiexeddeltaTime;
        _cpos.mDynamicSpeed = dytime;

        Vector3 pos1 = _cpos.mRoot.transform.localPosition;
        pos1.y += dytime;
        _cpos.mRoot.transform.localPosition = pos1;
    }

    protected void StartInjureBreak(MotionTypeDelete _endBack)
    {
        mNowType = ePairMoveType.injureBreak;
        mExcuteMove = MoveInjureBreakHandler;
        mSyncMove = SynchronizationPlayerMove;
        ResetData();
        mIsNeedFiexLoction = true;
        mEndCallBack = _endBack;
    }

    private void MoveInjureBreakHandler()
    {
        // Time runs 1.5 times faster and stops past half a normalfly period (0.6), which is 0.4 s
        // of real time and the first half of the curve.
        float newtime = mExeTime * 1.5f;
        float breakmax = mnormalflyTime * 0.5f;
        if (newtime > breakmax)
        {
            mNowType = ePairMoveType.None;
            if (mEndCallBack != null)
            {
                mEndCallBack();
                mEndCallBack = null;
            }
            return;
        }
        float time = newtime / mnormalflyTime;
        float percent = time - Mathf.Floor(time);
        GameObject targetnode = mADCNormalfly.Sample(percent);
        Vector3 pos1 = targetnode.transform.localPosition;
        pos1 *= mnormalflySwingWide;
        mControl1.mRoot.transform.localPosition = pos1;
        mControl1.mRoot.transform.localRotation = targetnode.transform.localRotation;
        targetnode = mADCNormalfly.Sample(1 - percent);//反向获取
        Vector3 pos2 = targetnode.transform.localPosition;
        pos2 *= mnormalflySwingWide;
        mControl2.mRoot.transform.localPosition = pos2;
        Quaternion qua2 = targetnode.transform.localRotation;
        Vector3 rot = qua2.eulerAngles;
        rot.z = -rot.z;
        qua2.eulerAngles = rot;
        mControl2.mRoot.transform.localRotation = qua2;
    }

    /// <summary>
    /// Like StartMidAtk, but at a fixed 800 units per second, with a 55 degree tilt and a 5-unit
    /// stopping line.
    /// </summary>
    protected void StartRollMid(MotionTypeDelete _endBack)
    {
        mNowType = ePairMoveType.rollmid;
        mExcuteMove = RollMidHandler;
        mSyncMove = SynchronizationPlayerMove;
        mEndCallBack = _endBack;
        mIsStopControlPosMove = false;
        mRollMidSpeed = 800;

        Vector3 pos = mControl1.mRoot.transform.localPosition;
        Vector3 angle1 = mControl1.mRoot.transform.eulerAngles;
        Vector3 angle2 = mControl2.mRoot.transform.eulerAngles;
        float angle = 55;
        if (pos.y >= 0)
        {
            mControl1.mDir = -1;
            mControl2.mDir = 1;
            angle1.z = -angle;
            angle2.z = angle;
        }
        else
        {
            mControl1.mDir = 1;
            mControl2.mDir = -1;
            angle1.z = angle;
            angle2.z = -angle;
        }
        mControl1.mMoveRange = 0;
        mControl2.mMoveRange = 0;
        mControl1.mRoot.transform.eulerAngles = angle1;
        mControl2.mRoot.transform.eulerAngles = angle2;
        ResetData();
        mIsNeedFiexLoction = true;
    }

    private void RollMidHandler()
    {
        // The controls move only until node 1 is 5 units past the centre, then hold still.
        if (!mIsStopControlPosMove)
        {
            MoveRollMid(mControl1);
            MoveRollMid(mControl2);

            if (mControl1.mDir < 0)
            {
                if (mControl1.mRoot.transform.localPosition.y < -5)
                {
                    mIsStopControlPosMove = true;
                }
            }
            else
            {
                if (mControl1.mRoot.transform.localPosition.y > 5)
                {
                    mIsStopControlPosMove = true;
                }
            }
        }

        // This check runs on every tick, even while the nodes are still moving, so the mode can
        // end early if both sprites already sit within 15 units of their nodes.
        bool state1 = CheckSpritePos(mControl1, 15);
        bool state2 = CheckSpritePos(mControl2, 15);
        if (state1 && state2)
        {
            mNowType = ePairMoveType.None;
            if (mEndCallBack != null)
            {
                mEndCallBack();
                mEndCallBack = null;
            }
        }
    }

    /// <summary>
    /// 检擦状态是否完毕
    /// </summary>
    private bool CheckSpritePos(ControlPos _cpos, float _distance)
    {
        float pos1 = _cpos.mRoot.transform.position.y;
        float pos2 = _cpos.mFollowSprite.mRoot.transform.position.y;
        float dis = Mathf.Abs(pos1 - pos2);
        if (dis < _distance)
        {
            _cpos.mRoot.transform.eulerAngles = Vector3.zero;
            return true;
        }
        return false;
    }

    private void MoveRollMid(ControlPos _cpos)
    {
        Vector3 pos1 = _cpos.mRoot.transform.localPosition;
        float nextMove = _cpos.mDir * mRollMidSpeed * TimeMgr.fiexeddeltaTime;
        pos1.y += nextMove;
        _cpos.mRoot.transform.localPosition = pos1;
        _cpos.mMoveRange += Mathf.Abs(nextMove);
    }
    #endregion

    #region 死亡乱跑

    /// <summary>
    /// 开始死亡运动
    /// </summary>
    protected void StartDeadRun()
    {
        mNowType = ePairMoveType.dead;
        mExcuteMove = MoveInDeadRunHandler;
        mSyncMove = null;
        SetPlayerDeadDir(mControl1);
        SetPlayerDeadDir(mControl2);
    }

    /// <summary>
    /// 设置player向上向下的方向
    /// </summary>
    protected void SetPlayerDeadDir(ControlPos _control)
    {
        // The unit vector from the sprite toward its node sets the vertical drift: 100 times its y
        // component.
        Vector3 pos = (_control.mRoot.transform.position - _control.mFollowSprite.mRoot.transform.position);
        pos = pos.normalized;
        // The horizontal speed starts 200 above SpeedData.mSpriteSpeed and is reduced each tick by
        // OneMainUnitRotateMove.
        _control.mDynamicSpeed = SpeedData.mSpriteSpeed + 200;
        _control.mUDSpeed = pos.y * 100;
    }

    private void MoveInDeadRunHandler()
    {
        OneMainUnitRotateMove(mControl1);
        OneMainUnitRotateMove(mControl2);
    }

    protected void OneMainUnitRotateMove(ControlPos _control)
    {
        Vector3 pos = _control.mFollowSprite.mRoot.transform.position;
        // Decelerates by 300 units per second per second and then reverses. For example, a start
        // of 500 reaches zero after about 1.67 s.
        _control.mDynamicSpeed -= TimeMgr.fiexeddeltaTime * 300;
        pos.x += _control.mDynamicSpeed * TimeMgr.fiexeddeltaTime;
        pos.y += TimeMgr.fiexeddeltaTime * _control.mUDSpeed;
        _control.mFollowSprite.mRoot.transform.position = pos;

        // The spin rate is -(200 + 2 * mUDSpeed) degrees per second about a fixed tilted axis, in
        // the sprite's local space by default.
        float speed = -(200 + _control.mUDSpeed * 2);
        Vector3 Dir = new Vector3(0.25f, 0.65f, 0.1f);
        _control.mFollowSprite.mRoot.transform.Rotate(Dir, speed * TimeMgr.fiexeddeltaTime);
    }
    #endregion

    /// <summary>
    /// Stores the registered root after the base class has handled registration.
    /// </summary>
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mMoveRoot = _root.mRoot;
    }
    public override void Destory()
    {
        base.Destory();
    }

    /// <summary>
    /// Base update first, then this tick's motion step.
    /// </summary>
    public override void Update()
    {
        base.Update();
        UpdateMove();
    }
}
