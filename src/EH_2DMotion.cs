/*
 * Moves a 2D sprite root each frame in one of several movement modes, with an optional rotation
 * mode that runs alongside it. Each Input method records its target and direction in shared fields
 * and installs a handler delegate. Update calls UpdateMove, which runs the move handler first and
 * then the rotate handler. Register must run first, because every method reads the mMoveRoot it
 * sets. Moves that finish snap x and y to the target, clear the move handler and broadcast
 * Event_Entity_MotionMoveEnd; movement never changes z.
 */
using UnityEngine;

/// <summary>
/// Records which move handler is installed; ClearMoveFunction sets it back to None.
/// </summary>
public enum eMotion2DType
{
    None,
    MovePos,
    MovePosTime,
    Direction,
    Tansform,
}
/// <summary>
/// Records the rotation mode; this class only ever sets Tansform or None.
/// </summary>
public enum eRotate2DType
{
    None,
    Direction,
    Tansform,
}
public class EH_2DMotion : SpriteHandler
{
    public float mSpeed = 155.0f;
    protected float mMoveEndDistance = 4.0f;
    protected eMotion2DType mMoveType;
    protected Vector3 mTarget;
    protected Vector3 mTargetDirection;
    /// <summary>
    /// Per-frame move step called by UpdateMove; null means the sprite is not moving.
    /// </summary>
    protected MotionTypeDelete mMoveHandler;
    protected bool mIsLimitTime;
    private EasingFunction mEaseFunc;
    /// <summary>
    /// Countdown in seconds for time-limited MovePos moves, reduced by TimeMgr.deltaTime each
    /// frame.
    /// </summary>
    private float mMoveLeftTime;
    private float mRunTime;
    private float mMaxTime;
    private Vector3 mOrgPos;
    private Vector3 mTargetPos;
    private Transform mFollowMoveTarget;
    private bool mIsFollowEndStop;

    public float mRotateSpeed = 240.0f;
    protected eRotate2DType mRotateType;
    protected MotionTypeDelete mRotateHandler;
    private Transform mRotateTarget;

    protected GameObject mMoveRoot;
    /// <summary>
    /// Degrees-to-radians factor (pi / 180), used to turn eulerAngles.z into radians for Sin and
    /// Cos.
    /// </summary>
    private float _piAngle = 0.017453292f;
    public EH_2DMotion():base()
    {
    }

    /// <summary>
    /// Sets z rotation so the root's up axis points at the target in the XY plane. For example, a
    /// target straight to the right gives CountAngleByZ(up, right) = -90, so z becomes -90.
    /// </summary>
    public void FacePoint(Vector3 _target)
    {
        _target.z = 0;
        Vector3 modelpos = mMoveRoot.transform.position;
        modelpos.z = 0f;
        Vector3 newdirect = _target - modelpos;
        newdirect.z = 0;
        newdirect.Normalize();
        Vector3 orgdirect = Vector3.up;
        float angle = CountAngleByZ(orgdirect, newdirect);
        Quaternion rot = mMoveRoot.transform.rotation;
        Vector3 rote = rot.eulerAngles;
        rote.z = angle;
        rot.eulerAngles = rote;
        mMoveRoot.transform.rotation = rot; 
    }
    /// <summary>
    /// Starts a straight move to _Target at constant speed. With isLimiteTime it also sets a
    /// deadline of distance / mSpeed + 0.09 s, so 310 units at speed 155 gives 2.09 s. When the
    /// deadline runs out, the move ends even if the overshoot test has not fired.
    /// </summary>
    public void MovePosInput(Vector3 _Target, bool isLimiteTime = false)
    {
        Vector3 curpos = mMoveRoot.transform.position;

        mMoveType = eMotion2DType.MovePos;
        mTarget = _Target;
        mTargetDirection = mTarget - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();

        mMoveHandler = MovePosHandler;
        if (isLimiteTime)
        {
            mIsLimitTime = true;
            float mDistance = Vector3.Distance(mTarget, mMoveRoot.transform.position);
            mMoveLeftTime = mDistance / mSpeed;
            mMoveLeftTime += 0.09f;
        }
        else
        {
            mIsLimitTime = false;
        }
    }
    /// <summary>
    /// Steps toward mTarget, then compares the direction used for the step with the direction from
    /// the new position. A negative dot product means the step passed the target, and the move ends
    /// with a snap.
    /// </summary>
    public void MovePosHandler()
    {
        mTargetDirection = mTarget - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();
        HandleMoveActionCore(mTargetDirection);

        Vector3 dirclerp = mTarget - mMoveRoot.transform.position;
        dirclerp.z = 0;
        dirclerp.Normalize();

        bool isend = false;
        if (mIsLimitTime)
        {
            mMoveLeftTime -= TimeMgr.deltaTime;
            if (mMoveLeftTime <= 0)
            {
                isend = true;
            }
        }

        // Example: the target is 10 units to the right and the step is 12, so the sprite lands 2
        // units past it. The new direction points left and the dot product is -1.
        float mdoy = Vector3.Dot(mTargetDirection, dirclerp);
        if (mdoy < 0)
        {
            isend = true;
        }
        if (isend)
        {
            // The snap copies only x and y and keeps the current z, so an overshoot never leaves
            // the sprite beyond the target.
            Vector3 pos = mMoveRoot.transform.position;
            pos.x = mTarget.x;
            pos.y = mTarget.y;
            mMoveRoot.transform.position = pos;
            ClearMoveFunction();
            EndMoveEvent();
        }
    }
    /// <summary>
    /// Moves mSpeed units per second along _Direction. With a unit direction, 155 * 0.02 s gives
    /// 3.1 units in that frame.
    /// </summary>
    private void HandleMoveActionCore(Vector3 _Direction)
    {
        Vector3 posnew = mMoveRoot.transform.position;
        posnew += _Direction * mSpeed * TimeMgr.deltaTime;
        mMoveRoot.transform.position = posnew;
    }
    /// <summary>
    /// Starts an eased move from the current position to _Target, lasting distance / mSpeed
    /// seconds. The ease function maps start, end and normalized time to each coordinate.
    /// </summary>
    public void MovePosInTimeInput(Vector3 _Target, EaseType _easetype)
    {
        Vector3 curpos = mMoveRoot.transform.position;

        mMoveType = eMotion2DType.MovePosTime;
        mEaseFunc = EaseTween.instance.GetEaseFunction(_easetype);
        mTargetDirection = mTarget - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();

        mMoveHandler = MovePosInTimeHandler;
        mOrgPos = curpos;
        mTargetPos = _Target;
        float mDistance = Vector3.Distance(curpos, _Target);
        // 记录总时间
        mMaxTime = mDistance / mSpeed;
        // 已经使用的时间
        mRunTime = 0;
    }

    /// <summary>
    /// Adds the frame time to the elapsed time, clamps it to mMaxTime, and samples the easing for x
    /// and y at t = mRunTime / mMaxTime. One second into a 2 s move gives t = 0.5.
    /// </summary>
    private void MovePosInTimeHandler()
    {
        mRunTime += TimeMgr.deltaTime;
        bool isend = false;
        if (mRunTime >= mMaxTime)
        {
            isend = true;
            mRunTime = mMaxTime;
        }
        // 记录归一化位置
        float tRemap = mRunTime / mMaxTime;
        Vector3 pos = mMoveRoot.transform.position;
        pos.x = mEaseFunc(mOrgPos.x, mTargetPos.x, tRemap);
        pos.y = mEaseFunc(mOrgPos.y, mTargetPos.y, tRemap);
        mMoveRoot.transform.position = pos;
        if (isend)
        {
            // On the final frame the exact target x and y are written, whatever the ease function
            // returned at t = 1.
            pos = mMoveRoot.transform.position;
            pos.x = mTargetPos.x;
            pos.y = mTargetPos.y;
            mMoveRoot.transform.position = pos;
            ClearMoveFunction();
            EndMoveEvent();
        }
    }
    /// <summary>
    /// Maps an eDirect value to an axis or diagonal vector. Diagonals such as (1,1) are normalized
    /// later, so they move at mSpeed and not about 1.41 times it. Values not listed return and
    /// leave the current move untouched.
    /// </summary>
    public void MoveDirectionDir(eDirect _dir)
    {
        Vector3 direct = new Vector3();
        switch (_dir)
        {
            case eDirect.Left:
                direct.x = -1;
                break;
            case eDirect.Right:
                direct.x = 1;
                break;
            case eDirect.UP:
                direct.y = 1;
                break;
            case eDirect.Down:
                direct.y = -1;
                break;
            case eDirect.LeftUp:
                direct.x = -1;
                direct.y = 1;
                break;
            case eDirect.LeftDown:
                direct.x = -1;
                direct.y = -1;
                break;
            case eDirect.RightUp:
                direct.x = 1;
                direct.y = 1;
                break;
            case eDirect.RightDown:
                direct.x = 1;
                direct.y = -1;
                break;
            default:
                return;
        }
        MoveDirectionInput(direct);
    }
    /// <summary>
    /// Starts a move along a fixed direction that has no end test. It runs until StopMove or
    /// another Input call replaces the handler.
    /// </summary>
    public void MoveDirectionInput(Vector3 _direct)
    {
        Vector3 cruroot = mMoveRoot.transform.position;

        mMoveType = eMotion2DType.Direction;
        mTargetDirection = _direct;

        mTargetDirection.z = 0;
        mTargetDirection.Normalize();

        mMoveHandler = MoveDirectionHandler;
        mIsLimitTime = false;
    }
    private void MoveDirectionHandler()
    {
        HandleMoveActionCore(mTargetDirection);
    }
    /// <summary>
    /// Chases a moving Transform at mSpeed. With _isStop the chase ends once a step passes the
    /// target; otherwise it keeps following.
    /// </summary>
    public void FollowTransformInput(Transform _Target, bool _isStop)
    {
        Vector3 curpos = mMoveRoot.transform.position;
        mIsFollowEndStop = _isStop;
        mMoveType = eMotion2DType.Tansform;
        mFollowMoveTarget = _Target;
        mTargetDirection = mTarget - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();

        mMoveHandler = FollowMoveHandler;
    }
    private void FollowMoveHandler()
    {
        // A destroyed or missing target ends the chase and still fires the end event.
        if (mFollowMoveTarget == null)
        {
            ClearMoveFunction();
            EndMoveEvent();
            return;
        }
        mTargetDirection = mFollowMoveTarget.position - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();
        HandleMoveActionCore(mTargetDirection);
        // 判断是否到达目标
        if (mIsFollowEndStop)
        {
            Vector3 tgpos = mFollowMoveTarget.position;
            Vector3 dir = tgpos - mMoveRoot.transform.position;
            dir.z = 0;
            dir.Normalize();
            // Same overshoot test as MovePosHandler, using the target's current position after the
            // step.
            float fdoy = Vector3.Dot(mTargetDirection, dir);

            if (fdoy < 0)
            {
                Vector3 pos = mMoveRoot.transform.position;
                pos.x = tgpos.x;
                pos.y = tgpos.y;
                mMoveRoot.transform.position = pos;
                ClearMoveFunction();
                EndMoveEvent();
            }
        }
    }

    /// <summary>
    /// Installs a rotate handler that turns toward _Target each frame, separate from the move
    /// handler, so a sprite can move one way and turn toward another.
    /// </summary>
    public void FollowTransformFaceInput(Transform _Target)
    {
        mRotateType = eRotate2DType.Tansform;
        mRotateTarget = _Target;
        mTargetDirection = mTarget - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();
        mRotateHandler = FollowRotateHandler;
    }
    private void FollowRotateHandler()
    {
        if (mRotateTarget == null)
        {
            ClearRotateFunction();
            return;
        }
        mTargetDirection = mRotateTarget.position - mMoveRoot.transform.position;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();
        //计算角度
        float tAngle = mMoveRoot.transform.localRotation.eulerAngles.z * _piAngle;
        float sinf = Mathf.Sin(tAngle);
        float cosf = Mathf.Cos(tAngle);
        Vector3 tForward = new Vector3(-sinf, cosf, 0);
        tForward.Normalize();
        float angle = CountAngleByZ(tForward, mTargetDirection);
        // 开始转动  -90  90 
        int risFace = 1;
        if (angle < 0)
        {
            // 顺时针
            risFace = -1;
        }
        // The turn is capped at mRotateSpeed degrees per second and never goes past the remaining
        // angle. For example, 240 * 0.02 = 4.8 degrees against 3 degrees remaining turns by only
        // 3, so the heading settles instead of swinging past the target.
        float mtDlt = mRotateSpeed * TimeMgr.deltaTime;
        if (mtDlt > Mathf.Abs(angle))
        {
            mtDlt = Mathf.Abs(angle);
        }

        Quaternion mRoation = mMoveRoot.transform.rotation;
        Vector3 aaa = Vector3.forward * risFace * mtDlt;
        mRoation.eulerAngles += aaa;
        mMoveRoot.transform.rotation = mRoation;
    }

    /// <summary>
    /// Returns the signed angle in degrees from A to B in the XY plane. It is positive when B is
    /// counterclockwise of A (cross product z &gt; 0) and negative when clockwise; opposite vectors
    /// give +180.
    /// </summary>
    private float CountAngleByZ(Vector3 _dirA, Vector3 _dirB)
    {
        _dirA.z = 0;
        _dirB.z = 0;
        float angle = Vector3.Angle(_dirA, _dirB);
        return angle * (Vector3.Dot(Vector3.forward, Vector3.Cross(_dirA, _dirB)) < 0 ? -1 : 1);
    }

    public void StopMove()
    {
        ClearMoveFunction();
    }
    public void StopRotate()
    {
        ClearRotateFunction();
    }
    /// <summary>
    /// Move runs before rotate, so within one frame the rotate handler aims from the position that
    /// has already been updated.
    /// </summary>
    protected void UpdateMove()
    {
        if (mMoveHandler != null)
        {
            mMoveHandler();
        }
        if (mRotateHandler != null)
        {
            mRotateHandler();
        }
    }

    /// <summary>
    /// Resets the move state only; mTarget and mTargetDirection keep their last values.
    /// </summary>
    protected void ClearMoveFunction()
    {
        mIsLimitTime = false;
        mMoveType = eMotion2DType.None;
        mMoveHandler = null;
    }
    protected void ClearRotateFunction()
    {
        mRotateType = eRotate2DType.None;
        mRotateHandler = null;
    }
    /// <summary>
    /// Notifies listeners through the inherited mEntity that a move has finished.
    /// </summary>
    protected void EndMoveEvent()
    {
        Event_Entity_MotionMoveEnd mess = new Event_Entity_MotionMoveEnd();
        mEntity.BroadCastEvent(mess);
    }
    /// <summary>
    /// Must run before any Input or Update call, because every motion method reads mMoveRoot.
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

    public override void Update()
    {
        base.Update();
        UpdateMove();
    }
}
