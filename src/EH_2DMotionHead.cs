/*
 * Steers a 2D sprite from pointer input. While input is held, the root turns toward the drag and
 * moves along its facing; when released, it drifts forward at a default cruising speed. Speed is
 * kept in mDynamicSpeed and ramps toward a target rate each frame instead of jumping. Movement
 * goes through Rigidbody2D.MovePosition, and a one-off offset in mMultipleForce is added and then
 * cleared. Register must run first to set the root and rigidbody, and without an InitInputHandler
 * call nothing moves.
 */
using UnityEngine;

public class EH_2DMotionHead : SpriteHandler
{
    public Rigidbody2D mRigidbody;
    /// <summary>
    /// Current signed speed in units per second; a negative value moves backward along the facing.
    /// </summary>
    protected float mDynamicSpeed;

    public float mSpeedMax = 500.0f;
    /// <summary>
    /// Ramp rate in units per second squared, used for both speeding up and slowing down.
    /// </summary>
    public float mDedultAddSpeed = 250.0f;
    public float mBackAddSpeedMax = 200.0f;

    /// <summary>
    /// Magnitude of the target speed when reversing at full input.
    /// </summary>
    public float mBackSpeedMax = 300.0f;
    /// <summary>
    /// Cruising speed the sprite settles at while no input is held.
    /// </summary>
    public float mDefultSpeedMax = 128.0f;


    private float _piAngle = 0.017453292f;
    /// <summary>
    /// Maximum turn rate in degrees per second.
    /// </summary>
    public float mRotateSpeed = 45.0f;

    protected GameObject mMoveRoot;
    protected InputHandle mInputHandle;
    /// <summary>
    /// Extra displacement for the next frame only, applied without deltaTime and reset by
    /// CalculateMultipleForce.
    /// </summary>
    public Vector3 mMultipleForce;
    public EH_2DMotionHead() : base()
    {

    }
    public void InitInputHandler(InputHandle _handler)
    {
        mInputHandle = _handler;
    }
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
    public void StopMove()
    {

    }

    /// <summary>
    /// Held input both steers and drives. Released input only drifts toward cruising speed along
    /// the current facing.
    /// </summary>
    protected void UpdateMove()
    {
        if (mInputHandle == null)
        {
            return;
        }

        if (mInputHandle.mIsDown)
        {
            bool isSpeed = CountRotate();
            CountFly(isSpeed);
        }
        else
        {
            CountDefultFly();
        }
    }
    // 计算转向是否支持加速
    protected bool CountRotate()
    {
        // Angle from the facing to the drag vector. It stays 0 when the input reports no real
        // distance, which counts as forward.
        Vector2 md = mInputHandle.mDlt;
        Vector3 direct = CountAngleDirect();
        float angle = 0;
        if (mInputHandle.mRealDistance > 0)
        {
            angle = CountAngleByZ(direct, md);
        }
        // A drag more than 135 degrees away from the facing means reverse: the sprite does not
        // turn, and returning false makes CountFly back up.
        if (Mathf.Abs(angle) > 135)
        {
            return false;
        }
        int risFace = 1;
        if (angle < 0)
        {
            //顺时针
            risFace = -1;
        }
        // Differences under 20 degrees are ignored so small drag jitter does not wobble the
        // heading. Larger ones turn by at most mRotateSpeed degrees per second, for example 45 *
        // 0.02 = 0.9 degrees per frame.
        if (Mathf.Abs(angle) >= 20)
        {
            //***  计算独特转向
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
        return true;
    }
    /// <summary>
    /// The target speed is the sign times the max speed times the input's mValueDistance. Reversing
    /// at 300 with mValueDistance 0.5 gives -150, and mDynamicSpeed then moves toward it by
    /// mDedultAddSpeed per second without overshooting.
    /// </summary>
    protected void CountFly(bool _isSpeed)
    {
        float sfty = 1.0f;
        float mspeed = mSpeedMax;
        if (!_isSpeed)
        {
            //***  倒车限速
            mspeed = mBackSpeedMax;
            sfty = -1.0f;
        }
        Vector3 direct = CountAngleDirect();
        float _endspped = sfty * mspeed * mInputHandle.mValueDistance;
        if (mDynamicSpeed > _endspped)
        {
            mDynamicSpeed -= mDedultAddSpeed * TimeMgr.deltaTime;
            if (mDynamicSpeed <= _endspped)
            {
                mDynamicSpeed = _endspped;
            }
        }
        else if (mDynamicSpeed < _endspped)
        {
            mDynamicSpeed += mDedultAddSpeed * TimeMgr.deltaTime;
            if (mDynamicSpeed >= _endspped)
            {
                mDynamicSpeed = _endspped;
            }
        }
        // Displacement along the facing for this frame; a negative speed moves backward.
        direct *= mDynamicSpeed * TimeMgr.deltaTime;
        Vector3 newPos = mRigidbody.transform.position;

        direct = CalculateMultipleForce(direct);

        newPos += direct;
        mRigidbody.MovePosition(newPos);
    }


    /// <summary>
    /// Same ramp, aimed at mDefultSpeedMax. Starting from -150 while reversing, it reaches 128 in
    /// (128 + 150) / 250, about 1.1 s.
    /// </summary>
    protected void CountDefultFly()
    {
        if (mDynamicSpeed > mDefultSpeedMax)
        {
            mDynamicSpeed -= mDedultAddSpeed * TimeMgr.deltaTime;
            if (mDynamicSpeed <= mDefultSpeedMax)
            {
                mDynamicSpeed = mDefultSpeedMax;
            }
        }
        else if (mDynamicSpeed < mDefultSpeedMax)
        {
            mDynamicSpeed += mDedultAddSpeed * TimeMgr.deltaTime;
            if (mDynamicSpeed >= mDefultSpeedMax)
            {
                mDynamicSpeed = mDefultSpeedMax;
            }
        }

        Vector3 direct = CountAngleDirect();
        direct *= mDynamicSpeed * TimeMgr.deltaTime;
        Vector3 newPos = mRigidbody.transform.position;
        direct = CalculateMultipleForce(direct);
        newPos += direct;
        mRigidbody.MovePosition(newPos);
    }
    /// <summary>
    /// Adds the pending offset to x and y only. Resetting it makes each offset apply to a single
    /// frame.
    /// </summary>
    protected Vector3 CalculateMultipleForce(Vector3 _rog) 
    {
        _rog.x += mMultipleForce.x; 
        _rog.y += mMultipleForce.y;
        mMultipleForce = Vector3.zero;
        return _rog;
    }
    protected void CountAddSpeed(bool _isSpeed)
    {
    }
    /// <summary>
    /// Sets the rigidbody velocity to its current direction at mSpeedMax. It uses mBackSpeedMax
    /// instead when that direction is more than 90 degrees from the facing.
    /// </summary>
    protected void LimiteSpeed(bool _isSpeed)
    {
        float mfinSpeed = mSpeedMax;
        Vector2 rspeed = mRigidbody.velocity;
        Vector2 sSpeed = rspeed.normalized;
        Vector3 direct = CountAngleDirect();
        float angle = CountAngleByZ(direct, sSpeed);

        if (Mathf.Abs(angle) > 90)
        {
            // 开始倒车
            mfinSpeed = mBackSpeedMax;
        }
        //// 最终速度
        rspeed = sSpeed * mfinSpeed * mInputHandle.mValueDistance;
        Vector2 vrs = sSpeed * mfinSpeed;
        mRigidbody.velocity = vrs;
    }

    protected void EndMoveEvent()
    {
        Event_Entity_MotionMoveEnd mess = new Event_Entity_MotionMoveEnd();
        mEntity.BroadCastEvent(mess);
    }

    private float CountAngleByZ(Vector3 _dirA, Vector3 _dirB)
    {
        _dirA.z = 0;
        _dirB.z = 0;
        float angle = Vector3.Angle(_dirA, _dirB);
        return angle * (Vector3.Dot(Vector3.forward, Vector3.Cross(_dirA, _dirB)) < 0 ? -1 : 1);
    }
    /// <summary>
    /// Facing from the local z rotation as (-sin, cos), which is the root's rotated up axis.
    /// </summary>
    protected Vector3 CountAngleDirect()
    {
        float tAngle = mMoveRoot.transform.localRotation.eulerAngles.z * _piAngle;
        float sinf = Mathf.Sin(tAngle);
        float cosf = Mathf.Cos(tAngle);
        Vector3 tForward = new Vector3(-sinf, cosf, 0);
        tForward.Normalize();
        return tForward;
    }
    /// <summary>
    /// Finds the Rigidbody2D under the root, which CountFly and CountDefultFly move.
    /// </summary>
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mMoveRoot = _root.mRoot;
        mRigidbody = mMoveRoot.FindScriptInChild<Rigidbody2D>();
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
