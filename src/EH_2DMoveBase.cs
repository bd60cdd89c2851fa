/*
 * Moves and turns a sprite's root object in fixed-step time. Input methods choose a move handler
 * (straight line, eased move to a point, or hit-fly) and a rotate handler (face a point or follow
 * a transform). Update runs an optional speed tween, then the move handler, then the rotate
 * handler. Register must run first, since every handler uses mMoveRoot. Timed moves clear their
 * handler and broadcast Event_Entity_MotionMoveEnd on the owning entity when they finish.
 */
using UnityEngine;

/// <summary>
/// 单位2D移动的基础：方向移动、按时间移动到点、朝向、被击飞，在固定帧中更新
/// </summary>
public class EH_2DMoveBase : SpriteHandler
{
    public eUnitMoveType mMoveType;
    /// <summary>
    /// Units per second, because handlers scale by the fixed delta. It also sets the duration of
    /// MovePosInTimeInput.
    /// </summary>
    public float mSpeed = 155.0f;
    /// <summary>
    /// Degrees-per-second cap used by RotateTo.
    /// </summary>
    public float mRotateSpeed = 240.0f;
    //移动中是否面向目标
    public bool mIsFace;
    //开始时是否面向移动方向
    public bool mStartFace;
    //是否覆盖了发射方向
    public bool mIsOverrideRotate;

    protected GameObject mMoveRoot;
    protected MotionTypeDelete mMoveHandler;
    protected MotionTypeDelete mRotateHandler;
    protected Vector3 mTargetDirection;
    //按时间移动
    protected EasingFunction mEaseFunc;
    protected Vector3 mOrgPos;
    protected Vector3 mTargetPos;
    protected float mRunTime;
    protected float mMaxTime;
    //朝向
    protected Vector3 mFacePoint;
    protected Transform mFaceTarget;
    //变速
    protected ValueTween mSpeedTween;

    public EH_2DMoveBase() : base()
    {
    }

    //当前朝向
    public Vector3 GetDirect()
    {
        // A z angle of 0 faces +y, and the forward vector is (-sin, cos), so at 90 degrees it
        // points to -x.
        float angle = mMoveRoot.transform.localRotation.eulerAngles.z * Mathf.Deg2Rad;
        Vector3 forward = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0);
        forward.Normalize();
        return forward;
    }

    public void FaceDirect(Vector3 _direct)
    {
        _direct.z = 0;
        Quaternion rot = mMoveRoot.transform.rotation;
        // Sets the world z rotation to the angle from up to the given direction.
        rot.eulerAngles = new Vector3(0, 0, GraphTools.CountAngleByZ(Vector3.up, _direct));
        mMoveRoot.transform.rotation = rot;
    }

    public void MoveDirectionInput(Vector3 _direct)
    {
        mTargetDirection = _direct;
        mTargetDirection.z = 0;
        // Zeroing z before normalizing keeps the direction in the plane, so no part of the speed
        // is lost to z.
        mTargetDirection.Normalize();
        mMoveHandler = MoveDirectionHandler;
    }

    public void MovePosInTimeInput(Vector3 _target, EaseType _easetype)
    {
        mEaseFunc = EaseTween.instance.GetEaseFunction(_easetype);
        mOrgPos = mMoveRoot.transform.position;
        mTargetPos = _target;
        // Duration comes from distance at the current speed: 310 units at 155 takes 2 seconds.
        mMaxTime = Vector3.Distance(mOrgPos, mTargetPos) / mSpeed;
        mRunTime = 0;
        mMoveHandler = MovePosInTimeHandler;
    }

    //被击飞：沿方向飞行一段时间后结束移动
    public void StartHitFly(Vector3 _direct, float _speed, float _time)
    {
        mTargetDirection = _direct;
        mTargetDirection.z = 0;
        mTargetDirection.Normalize();
        // Overwrites mSpeed, so the unit keeps the hit speed after the fly ends.
        mSpeed = _speed;
        mRunTime = 0;
        mMaxTime = _time;
        // Drops any speed ramp and rotation so neither changes the flight.
        mSpeedTween = null;
        mRotateHandler = null;
        mMoveHandler = HitFlyHandler;
    }

    public void StartToFacePoint(Vector3 _point)
    {
        mFacePoint = _point;
        mRotateHandler = FacePointHandler;
    }

    public void StartToFaceTransform(Transform _target)
    {
        mFaceTarget = _target;
        mRotateHandler = FaceTransformHandler;
    }

    //改变速度：从静止加速到设定速度
    public void SetChangeSpeed(eBulletSpeedType _type)
    {
        if (_type == eBulletSpeedType.SpeedUp)
        {
            mSpeedTween = new ValueTween();
            // The tween ramps from 0 to the current mSpeed over 1 second, and SpeedTweenEvent
            // writes each value back. mSpeed is zeroed only after Start has captured it, so motion
            // starts from rest.
            mSpeedTween.Start(0, mSpeed, 1f, SpeedTweenEvent, EaseType.linear);
            mSpeed = 0;
        }
    }

    public void StopRotate()
    {
        mRotateHandler = null;
    }

    public virtual void StopMove()
    {
        mMoveHandler = null;
    }

    //停止所有的移动任务
    public virtual void StopMisstion()
    {
        mMoveHandler = null;
        mRotateHandler = null;
        mSpeedTween = null;
    }

    protected void SpeedTweenEvent(float _value, bool _isDone)
    {
        mSpeed = _value;
    }

    protected void MoveDirectionHandler()
    {
        Vector3 pos = mMoveRoot.transform.position;
        // Each step moves speed times the fixed delta; 155 at a delta of 0.02 gives 3.1 units.
        pos += mTargetDirection * mSpeed * TimeMgr.fiexeddeltaTime;
        mMoveRoot.transform.position = pos;
    }

    protected void MovePosInTimeHandler()
    {
        mRunTime += TimeMgr.fiexeddeltaTime;
        // The last step snaps t to 1, so the unit ends exactly on the target.
        bool isend = mRunTime >= mMaxTime;
        float t = isend ? 1f : mRunTime / mMaxTime;
        Vector3 pos = mMoveRoot.transform.position;
        // Only x and y are eased; z keeps its current value.
        pos.x = mEaseFunc(mOrgPos.x, mTargetPos.x, t);
        pos.y = mEaseFunc(mOrgPos.y, mTargetPos.y, t);
        mMoveRoot.transform.position = pos;
        if (isend)
        {
            // The handler is cleared before the event, so a listener that starts a new move is not
            // wiped out.
            mMoveHandler = null;
            EndMoveEvent();
        }
    }

    protected void HitFlyHandler()
    {
        // Moves first, then counts time. A time of 0.5 at a fixed delta of 0.02 gives 25 steps.
        MoveDirectionHandler();
        mRunTime += TimeMgr.fiexeddeltaTime;
        if (mRunTime >= mMaxTime)
        {
            mMoveHandler = null;
            EndMoveEvent();
        }
    }

    protected void FacePointHandler()
    {
        RotateTo(mFacePoint);
    }

    protected void FaceTransformHandler()
    {
        if (mFaceTarget == null)
        {
            // A destroyed or missing target stops rotation.
            mRotateHandler = null;
            return;
        }
        RotateTo(mFaceTarget.position);
    }

    //按转速转向目标点
    protected void RotateTo(Vector3 _point)
    {
        Vector3 direct = _point - mMoveRoot.transform.position;
        direct.z = 0;
        direct.Normalize();
        // Signed angle from the current facing to the target; its sign picks the turning
        // direction.
        float angle = GraphTools.CountAngleByZ(GetDirect(), direct);
        // Each step's turn is capped: 240 degrees per second at 0.02 seconds allows 4.8 degrees.
        // Smaller gaps close exactly without overshoot.
        float dlt = Mathf.Min(mRotateSpeed * TimeMgr.fiexeddeltaTime, Mathf.Abs(angle));
        Quaternion rot = mMoveRoot.transform.rotation;
        rot.eulerAngles += Vector3.forward * (angle < 0 ? -dlt : dlt);
        mMoveRoot.transform.rotation = rot;
    }

    protected void EndMoveEvent()
    {
        Event_Entity_MotionMoveEnd mess = new Event_Entity_MotionMoveEnd();
        mEntity.BroadCastEvent(mess);
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        // All movement acts on the sprite's root object.
        mMoveRoot = _root.mRoot;
    }

    public override void Destory()
    {
        base.Destory();
        // Clears every handler, so nothing runs after destruction.
        StopMisstion();
    }

    public override void Update()
    {
        if (mSpeedTween != null)
        {
            // The tween runs before the move, so this step uses the updated speed.
            mSpeedTween.Update();
        }
        if (mMoveHandler != null)
        {
            mMoveHandler();
        }
        if (mRotateHandler != null)
        {
            mRotateHandler();
        }
    }
}
