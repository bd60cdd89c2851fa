/*
 * Repeating countdown that invokes a callback every tick interval, either a set number of times or
 * indefinitely. Init configures it paused, Start arms the countdown, and the owner must call
 * Update each frame. Destory ends it for good.
 */
using UnityEngine;

/// <summary>
/// 时间心跳组件
/// 可以循环多次执行某个操作
/// 设置为0次则一直执行
/// </summary>
public class TimeTick
{
    /// <summary>
    /// 心跳是否结束
    /// </summary>
    public bool mEnd;

    /// <summary>
    /// 执行次数
    /// </summary>
    private int mCount;

    /// <summary>
    /// 最大时间继续长度
    /// </summary>
    public float mMaxTime;

    /// <summary>
    /// 每次心跳跳动时间
    /// </summary>
    private float mTickTime;

    /// <summary>
    /// 剩余时间
    /// </summary>
    private float mLeftTime;

    /// <summary>
    /// 回调函数
    /// </summary>
    private TimeCallBack mCallBack;

    /// <summary>
    /// 是否暂停
    /// </summary>
    private bool mIsPause = true;

    /// <summary>
    /// 是否用固定时间刷新
    /// </summary>
    private bool mIsSolidTime;

    public TimeTick()
    {

    }

    public float leftTime
    {
        get { return mLeftTime; }
    }

    public int count
    {
        get { return mCount; }
    }

    public void Init(float _tickTime, TimeCallBack _callback, int _Count = 1, bool isSolid = false)
    {
        mIsPause = true;
        mTickTime = _tickTime;
        mMaxTime = _tickTime;
        mCount = _Count;
        mCallBack = _callback;
        mIsSolidTime = isSolid;

        // A count of zero or less becomes -1, which never reaches zero, so the tick repeats until
        // it is stopped or destroyed.
        if (mCount <= 0)
            mCount = -1;

        mEnd = false;
    }

    public void Start()
    {
        mIsPause = false;
        mLeftTime = mTickTime;
    }

    public void Stop()
    {
        mIsPause = true;
    }

    public void Destory()
    {
        mEnd = true;
        mIsPause = true;
        mCallBack = null;
    }

    public void Update()
    {
        if (!mIsPause && !mEnd)
        {
            float mDeltaTime = 0;
            if (mIsSolidTime)
                mDeltaTime = TimeInterface.delatSolidTime;
            else
                mDeltaTime = TimeInterface.delatTime;

            mLeftTime -= mDeltaTime;

            if (mLeftTime <= 0)
            {
                // Overshoot carries into the next interval. With a 0.5 interval and 0.2 steps, the
                // third update leaves -0.1, fires, and restarts at 0.4. With a zero interval it
                // fires on every update.
                mLeftTime = mLeftTime + mTickTime;
                if (mCount > 0)
                {
                    mCount--;
                    // The final tick sets mEnd before the callback runs, so the callback still
                    // fires for it.
                    if (mCount == 0)
                        mEnd = true;
                }

                if (mCallBack != null)
                    mCallBack(this);
            }
        }
    }

}
