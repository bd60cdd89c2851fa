/*
 * Drives a paired sprite's root object each frame in one of three modes picked by the StartTo
 * methods: free scrolling along x with vertical drift, copying a spline controller's pose, or
 * tweening y to a target while still scrolling. Update dispatches on the move state. Free and
 * target modes share the vertical speed state that UpMove, DowmMove, BackMidMove and SetUDValue
 * steer, and UpdateRatote tilts the root around z in proportion to that speed. A block factor
 * scales forward speed and is read by SetSpeed, SetIsBlock and SetEffectBlock. Register must run
 * first, since the modes write through the cached root.
 */
using System;
using UnityEngine;
using FluffyUnderware.Curvy.Controllers;



/// <summary>
/// 男友力行动控制
/// </summary>
public class EH_PairMove : SpriteHandler
{


    protected MHGlobalData mGlobalData;
    /// <summary>
    /// 旋转的节点
    /// </summary>
    protected GameObject mRotateDir;
    /// <summary>
    /// 移动的根节点
    /// </summary>
    //节点不能换，相机是挂载在上面的
    //节点移动方向与朝向朝向一致
    protected GameObject mMoveRoot;
    protected MHCameraMove mCameraMove;
    private ePairMoveState mMoveState;
    public ePairMoveState moveState
    {
        get
        {
            return mMoveState;
        }
    }

    public GameObject mManRoot;
    public GameObject mWomanRoot;
    protected bool mIsBlock;

    public bool IsBlock
    {
        get
        {
            return mIsBlock;
        }
    }

    /// <summary>
    /// Forward-speed factor: 1 when unblocked, lowered by SetIsBlock and SetEffectBlock, and
    /// multiplied into mFowardSpeed by SetSpeed.
    /// </summary>
    protected float mblockValue = 1f;


    /// <summary>
    /// 0:无 1上 2下 3自动回归位置
    /// </summary>
    protected int mUDState;
    /// <summary>
    /// Vertical speed cap per tick before scaling by the absolute mUDValue; the constructor sets it
    /// to 12.
    /// </summary>
    protected float mUDMaxSpeed;
    /// <summary>
    /// Vertical acceleration per unit of fixed time, set to 55 in the constructor and scaled by
    /// mUDSlowValue.
    /// </summary>
    protected float mUDAddSpeed;
    protected float mUDSpeed;
    /// <summary>
    /// Index into mRotateGrade, set through SetAngleGrade.
    /// </summary>
    protected int mRotateAngle;
    /// <summary>
    /// Signed input: its sign picks the direction in SetUDValue, and its absolute value scales both
    /// the speed cap and the tilt.
    /// </summary>
    protected float mUDValue;
    /// <summary>
    /// Acceleration multiplier: 0.8 while blocked, 1 otherwise.
    /// </summary>
    protected float mUDSlowValue = 1f;

    /// <summary>
    /// Degrees-to-radians factor (pi / 180) used by CountAngleDirect.
    /// </summary>
    private float _piAngle = 0.017453292f;
    public float mFowardSpeed = 300;

    #region UP/Down/Angle

    /// <summary>
    /// Maximum tilt in degrees for each grade.
    /// </summary>
    protected float[] mRotateGrade = new float[] { 7.5f, 45 };
    /// <summary>
    /// Vertical clamp used by UpdateUDMove and mirrored to its negative; Register overwrites it
    /// with the level radius.
    /// </summary>
    protected float mUpLimit = 960;
    protected float mDownLimit = -960;

    #endregion

    #region Control curvy controller

    public SplineController mSplineController;
    public SplineController mSplineCamera;

    #endregion

    #region Target move

    protected float mTargetY;
    protected ValueTween mTargetValueTween;


    #endregion

    public EH_PairMove()
    {
        mUDMaxSpeed = 12;
        mUDAddSpeed = 55;
    }

    /// <summary>
    /// 设置上下浮动限制值，和自由状态一起用
    /// </summary>
    /// <param name="_distance"></param>
    public void SetUpDownLimite(float _distance)
    {
        mUpLimit = _distance;
        mDownLimit = -_distance;
    }

    /// <summary>
    /// Grades at or past the end of the table clamp to the last entry, so 5 becomes 1 with the two
    /// grades here.
    /// </summary>
    public void SetAngleGrade(int _grade)
    {
        if(_grade >= mRotateGrade.Length)
        {
            _grade = mRotateGrade.Length - 1;
        }
        mRotateAngle = _grade;
    }

    #region 状态变化

    public void StartToFreeMove()
    {
        mMoveState = ePairMoveState.Free;
    }
    public void StartToLineMove(SplineController _control, SplineController _camera)
    {
        mMoveState = ePairMoveState.Spline;
        mSplineController = _control;
        mSplineCamera = _camera;
    }

    /// <summary>
    /// Setting mUDState to 3 lets leftover vertical speed decay while the tween drives y linearly
    /// from the current height to _y over a duration of 1. The tween is created once and then
    /// reused.
    /// </summary>
    public void StartToTargetMove(float _y)
    {
        mTargetY = _y;
        mMoveState = ePairMoveState.SceneMove;
        mUDState = 3;
        if (mTargetValueTween == null)
        {
            mTargetValueTween = new ValueTween();
        }
        mTargetValueTween.Start(mMoveRoot.transform.position.y, mTargetY, 1f, UpdateTargetMoveCallBack, EaseType.linear);

    }

    public void StopMove()
    {
        mMoveState = ePairMoveState.None;
        // Zeroing mUDState stops vertical stepping; mUDSpeed itself is left unchanged and still
        // feeds the tilt.
        mUDState = 0;
        mSplineController = null;
        mSplineCamera = null;
    }
    #endregion

    #region 手动操作

    public void UpMove()
    {
        mUDValue = 1;
        mUDState = 1;
    }

    public void DowmMove()
    {

        mUDValue = 1;
        mUDState = 2;
    }

    public void BackMidMove()
    {
        mUDValue = 1;
        mUDState = 3;
    }

    /// <summary>
    /// Positive values climb, negative ones descend and zero switches to decay; for example, -0.5
    /// descends with the speed cap halved to 6.
    /// </summary>
    public void SetUDValue(float _value)
    {
        mUDValue = _value;
        if (mUDValue > 0)
        {
            mUDState = 1;
        }
        else if (mUDValue < 0)
        {
            mUDState = 2;
        }
        else
        {
            mUDState = 3;
        }
    }

    #endregion

    #region 能力类

    /// <summary>
    /// 重置旋转
    /// </summary>
    public void ResetRotate()
    {
        mMoveRoot.transform.localRotation = Quaternion.identity;
    }

    public void SetEffectBlock()
    {
        // The previous flag is kept so only the first call reapplies speed. With mFowardSpeed 300
        // and no spline, SetSpeed then stores 300 * 0.65 = 195.
        bool isBlock = mIsBlock;
        mIsBlock = true;
        mblockValue = 0.65f;
        if (mMoveState == ePairMoveState.Spline)
        {
            mblockValue = 0.55f;
        }
        if (!isBlock)
        {
            SetSpeed(mFowardSpeed);
        }
    }
    public void SetIsBlock(bool _isblock)
    {
        if (_isblock)
        {
            mblockValue = 0.15f;
            mUDSlowValue = 0.8F;
            if (mMoveState == ePairMoveState.Spline)
            {
                mblockValue = 0.05f;
            }
        }
        else
        {
            mblockValue = 1;
            mUDSlowValue = 1F;
        }
        // Speeds are recomputed only when the flag changes, so repeating the same value only
        // refreshes the factors.
        if (mIsBlock != _isblock)
        {
            if (mMoveState == ePairMoveState.Spline)
            {
                //速度为相机速度减速度
                if (mSplineController != null)
                {
                    // The pair's spline is slowed by the factor while the camera spline keeps the
                    // unscaled speed, so the pair falls behind the camera.
                    mSplineController.Speed = mCameraMove.mSpeedUpValue + mFowardSpeed * mblockValue;
                }
                if (mSplineCamera != null)
                {
                    mSplineCamera.Speed = mCameraMove.mSpeedUpValue + mFowardSpeed;
                }
            }
            else
            {
                //速度为相机速度减速度
                mFowardSpeed = mCameraMove.Speed * mblockValue;
            }
        }

        mIsBlock = _isblock;
    }

    public void SetSpeed(float _speed)
    {
        // Stores the scaled speed. On a spline, the pair controller gets that value plus the
        // camera speed-up, and the camera controller gets the raw _speed plus the speed-up.
        mFowardSpeed = _speed * mblockValue;
        if (mMoveState == ePairMoveState.Spline)
        {
            if (mSplineController != null)
            {
                mSplineController.Speed = mCameraMove.mSpeedUpValue + mFowardSpeed;
            }
            if (mSplineCamera != null)
            {
                mSplineCamera.Speed = mCameraMove.mSpeedUpValue + _speed;
            }
        }
    }

    #endregion

    #region 刷新逻辑

    protected void UpdateFreeMove()
    {
        Vector3 px = mMoveRoot.transform.position;

        // Forward step for one fixed tick, added to x before the elastic pull.
        float f = mFowardSpeed * TimeMgr.fiexeddeltaTime;
        px.x += f;
        if(!mIsBlock)
        {
            //弹性跟随
            Vector3 pc = mCameraMove.mScreenGuide.transform.position;
            float dis = pc.x - px.x;
            // Closes 2.5% of the gap to the camera guide each tick; this is skipped while blocked,
            // so the pair drops back.
            px.x += dis * 0.025F;
        }
 

        if (mUDState != 0)
        {
            //检查边界
            px = UpdateUDMove(px);
        }
        UpdateRatote();
        mMoveRoot.transform.position = px;
    }

    /// <summary>
    /// Unlike UpdateUDMove, speed jumps straight to mUDValue * mUDMaxSpeed with no acceleration,
    /// and only the plus or minus mUpLimit clamp applies.
    /// </summary>
    protected Vector3 UpdateUDMoveAbs(Vector3 _in)
    {

        //检查状态等待状态
        if (mUDState == 3)
        {
            mUDSpeed = Mathf.Lerp(mUDSpeed, 0, TimeMgr.fiexeddeltaTime * 4);
            if (Mathf.Abs(mUDSpeed) <= 0.01f)
            {
                mUDSpeed = 0;
                mUDState = 0;
            }
        }
        else
        {
            mUDSpeed = mUDValue * mUDMaxSpeed;
        }

        //位置
        if (mUDState != 0)
        {
            _in.y += mUDSpeed ;
            if (_in.y > mUpLimit)
            {
                _in.y = mUpLimit;
            }
            if (_in.y < -mUpLimit)
            {
                _in.y = -mUpLimit;
            }
        }
        return _in;
    }

    protected Vector3 UpdateUDMove(Vector3 _in)
    {

        //检查加速状态
        float accVlaue = 1;
        float maxspeed = Mathf.Abs(mUDValue) * mUDMaxSpeed;
        // Reversing direction doubles the acceleration. For example, climbing from speed -4 with
        // dt 0.02 adds 1 * 55 * 0.02 * 2 = 2.2 per tick until the cap.
        if (mUDState == 1)
        {
            if(mUDSpeed < 0)
            {
                accVlaue = 2f;
            }
            mUDSpeed += mUDSlowValue * mUDAddSpeed * TimeMgr.fiexeddeltaTime * accVlaue;
            if (mUDSpeed > maxspeed)
            {
                mUDSpeed = maxspeed;
            }
        }
        else if (mUDState == 2)
        {
            if(mUDSpeed > 0)
            {
                accVlaue = 2f;
            }
            mUDSpeed -= mUDSlowValue * mUDAddSpeed * TimeMgr.fiexeddeltaTime * accVlaue;
            if (mUDSpeed < -maxspeed)
            {
                mUDSpeed = -maxspeed;
            }
        }
        else if (mUDState == 3)
        {
            // Decays toward zero; once within 0.01 the state drops to 0, so later ticks skip
            // vertical stepping.
            mUDSpeed = Mathf.Lerp(mUDSpeed, 0, TimeMgr.fiexeddeltaTime * 4);
            if (Mathf.Abs(mUDSpeed) <= 0.01f)
            {
                mUDSpeed = 0;
                mUDState = 0;
            }
        }

        //位置
        if (mUDState != 0)
        {
            _in.y += mUDSpeed ;
   
            float manY = mManRoot.transform.position.y;
            float wonY = mWomanRoot.transform.position.y;
            float maxY = Mathf.Max(manY, wonY);
            float minY = Mathf.Min(manY, wonY);
            // Keeps the root within 100 units above the higher partner root and below the lower
            // one, and then within the level limit.
            float off = 100f;
            if (_in.y > maxY + off)
            {
                _in.y = maxY + off;
            }
            else if (_in.y < minY - off)
            {
                _in.y = minY - off;
            }

            if (_in.y > mUpLimit)
            {
                _in.y = mUpLimit;
            }
            if (_in.y < -mUpLimit)
            {
                _in.y = -mUpLimit;
            }
        }
        return _in;
    }

    protected void UpdateSprlineMove()
    {
        // Without a controller the mode falls back to None, so Update stops dispatching.
        if (mSplineController == null)
        {
            mMoveState = ePairMoveState.None;
            return;
        }
        mMoveRoot.transform.position = mSplineController.transform.position;
        mMoveRoot.transform.rotation = mSplineController.transform.rotation;
    }

    protected void UpdateTargetMove()
    {
        mTargetValueTween.Update();
    }

    /// <summary>
    /// In SceneMove this runs after UpdateFreeMove, so the tween's y overrides the vertical drift
    /// while x keeps advancing. Completion broadcasts the move-end event.
    /// </summary>
    protected void UpdateTargetMoveCallBack(float _value, bool isDone)
    {
        Vector3 pr = mMoveRoot.transform.position;

        pr.y = _value;


        UpdateRatote();
        mMoveRoot.transform.position = pr;
        if (isDone)
        {
            EndMoveEvent();
        }


    }
    /// <summary>
    /// 刷新旋转
    /// </summary>
    protected void UpdateRatote()
    {
      
        Quaternion rtw;
        rtw = new Quaternion();
        // Tilt scales with speed relative to the cap: grade 45, mUDValue 1 and speed 6 of 12 give
        // 22.5 degrees, with the sign following the speed's direction.
        float maxAngle = mRotateGrade[mRotateAngle] * Mathf.Abs(mUDValue);
        float angle = Mathf.Abs(mUDSpeed / mUDMaxSpeed * maxAngle);
        if (angle >= maxAngle)
        {
            angle = maxAngle;
        }
        if (mUDSpeed > 0)
        {
            rtw.eulerAngles = new Vector3(0, 0, angle);
        }
        else if (mUDSpeed < 0)
        {
            rtw.eulerAngles = new Vector3(0, 0, -angle);
        }
        Quaternion t = mMoveRoot.transform.localRotation;
        // Eases toward the target tilt by a factor of 30 * dt per tick instead of snapping.
        Quaternion rt = Quaternion.Slerp(t, rtw, 30 * TimeMgr.fiexeddeltaTime);
        mMoveRoot.transform.localRotation = rt;

        

    }
    #endregion

    #region 计算

    /// <summary>
    /// 实时计算朝向
    /// </summary>
    /// <param name="_dirA"></param>
    /// <param name="_dirB"></param>
    /// <returns></returns>
    private float CountAngleByZ(Vector3 _dirA, Vector3 _dirB)
    {
        // Signed angle between the directions in the XY plane, positive when B lies
        // counterclockwise of A; A (1,0,0) and B (0,1,0) give +90.
        _dirA.z = 0;
        _dirB.z = 0;
        float angle = Vector3.Angle(_dirA, _dirB);
        return angle * (Vector3.Dot(Vector3.forward, Vector3.Cross(_dirA, _dirB)) < 0 ? -1 : 1);
    }
    protected Vector3 CountAngleDirect()
    {
        // Returns the root's local up vector after its z rotation, so z 90 degrees gives (-1, 0,
        // 0).
        float angle = mMoveRoot.transform.localRotation.eulerAngles.z * _piAngle;
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);
        Vector3 dir = new Vector3(-sin, cos, 0);
        dir.Normalize();
        return dir;
    }

    #endregion

    #region 统一事件

    protected void EndMoveEvent()
    {
        Event_Entity_MotionMoveEnd abE = new Event_Entity_MotionMoveEnd();
        mEntity.BroadCastEvent(abE);
    }

    #endregion

    public override void Register(SpriteBase _root)
    {
        // Caches the moved root, the RotateDir child, the camera and global data handlers, and the
        // vertical limit that the update paths rely on.
        base.Register(_root);
        mMoveRoot = _root.mRoot;
        mRotateDir = ToolsEx.FindScriptInChild<Transform>(mEntity.mRoot, "RotateDir").gameObject;
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
    
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mUpLimit = mGlobalData.mLevelPreData.mLimitRadius;
        mDownLimit = -mGlobalData.mLevelPreData.mLimitRadius;
    }

    public override void Destory()
    {
        base.Destory();
    }

    public override void Update()
    {
        base.Update();
        // None skips all movement. SceneMove runs the free move first and then lets the tween
        // overwrite y.
        if (mMoveState == ePairMoveState.None)
        {
            return;
        }
        switch (mMoveState)
        {
            case ePairMoveState.Free:
                UpdateFreeMove();
                break;
            case ePairMoveState.Spline:
                UpdateSprlineMove();
                break;
            case  ePairMoveState.SceneMove:
                UpdateFreeMove();
                UpdateTargetMove();
                break;
        }
    }
}
