/*
 * Per-stage scheduler holding timed ticks, fixed-update ticks and thread pipes. The Add methods
 * create and start a TimeTick at once. Update advances the normal ticks and the pipes, FiexUpdate
 * advances the fixed ones, and both discard entries that have ended. Destory releases everything
 * before the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerTickSys : ServiceInterfaceBase
{
    private List<TimeTick> mTimeTickList;
    private List<TimeTick> mFiexTimeTickList;
    private List<ThreadNetPipe> mThreadList;

    public TimerTickSys(StageBase _region)
        : base(_region)
    {
        mTimeTickList = new List<TimeTick>();
        mFiexTimeTickList = new List<TimeTick>();
        mThreadList = new List<ThreadNetPipe>();
    }

    /// <summary>
    /// 加入一个定时心跳
    /// </summary>
    /// <param name="_tickTime">心跳时间</param>
    /// <param name="_callback">回调</param>
    /// <param name="_Count">次数</param>
    protected void AddTimerTick(float _tickTime, TimeCallBack _callback, int _Count = 1, bool isSolid = false)
    {
        TimeTick mTimeTick = new TimeTick();
        mTimeTick.Init(_tickTime, _callback, _Count, isSolid);
        mTimeTick.Start();

        mTimeTickList.Add(mTimeTick);
    }

    protected void AddFrameTick(TimeCallBack _callback)
    {
        TimeTick mTimeTick = new TimeTick();
        // A zero interval with count -1 fires on every Update until this system is destroyed.
        mTimeTick.Init(0, _callback, -1);
        mTimeTick.Start();

        mTimeTickList.Add(mTimeTick);
    }

    protected void AddFiexFrameTick(TimeCallBack _callback)
    {
        TimeTick mTimeTick = new TimeTick();
        // Works like a frame tick but is driven by FiexUpdate; it still reads the non-solid delta,
        // because isSolid keeps its default.
        mTimeTick.Init(0, _callback, -1);
        mTimeTick.Start();

        mFiexTimeTickList.Add(mTimeTick);
    }

    /// <summary>
    /// 开启新线程，用于网络模块，
    /// 但是本质上这个和Handler的执行次序一样
    /// 最多有1帧以上的时间差。比较少见
    /// </summary>
    protected ThreadNetPipe GetThreadPipe()
    {
        // The pipe is returned to the caller but also kept here, where it is updated and destroyed
        // once its state is Dead.
        ThreadNetPipe mPipe = new ThreadNetPipe();
        mThreadList.Add(mPipe);
        return mPipe;
    }

    /// <summary>
    /// Unity标准的主刷新
    /// </summary>
    public void FiexUpdate()
    {
        for (int i = 0; i < mFiexTimeTickList.Count; i++)
        {
            TimeTick mTick = mFiexTimeTickList[i];
            mTick.Update();
            // An ended tick is destroyed and removed, with i stepped back so the next tick is not
            // skipped.
            if (mTick.mEnd)
            {
                mTick.Destory();
                mFiexTimeTickList.RemoveAt(i);
                i--;
            }
        }
    }

    public void Update()
    {
        for (int i = 0; i < mTimeTickList.Count; i++)
        {
            TimeTick mTick = mTimeTickList[i];
            // A tick's callback runs inside its Update, before this loop checks mEnd.
            mTick.Update();
            if (mTick.mEnd)
            {
                mTick.Destory();
                mTimeTickList.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < mThreadList.Count; i++)
        {
            ThreadNetPipe mPipe = mThreadList[i];
            mPipe.Update();
            if (mPipe.state == eGeneralPhase.Dead)
            {
                mPipe.Destory();
                mThreadList.RemoveAt(i);
                i--;
            }
        }
    }

    public override void Initialize()
    {
        base.Initialize();

    }

    /// <summary>
    /// Destroys every tick and pipe, which nulls the tick callbacks so none fire after teardown,
    /// then clears the lists.
    /// </summary>
    public override void Destory()
    {
        for (int i = 0; i < mTimeTickList.Count; i++)
        {
            mTimeTickList[i].Destory();
        }
        mTimeTickList.Clear();
        for (int i = 0; i < mThreadList.Count; i++)
        {
            mThreadList[i].Destory();
        }
        mThreadList.Clear();
        for (int i = 0; i < mFiexTimeTickList.Count; i++)
        {
            mFiexTimeTickList[i].Destory();
        }
        mFiexTimeTickList.Clear();
        base.Destory();
    }
}
