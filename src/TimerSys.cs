using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 定义一个计时器，可以暂停计时中的倍数
/// 如：暂停，倍速，子增量计时器
/// </summary>
public class TimeDleta
{
    /// <summary>
    /// 暂定的标记
    /// </summary>
    public int mIndex;

    /// <summary>
    /// 时间缩放
    /// </summary>
    public float mTimeScale;

    /// <summary>
    /// 暂定
    /// </summary>
    public float mPause;

    /// <summary>
    /// value is the scale times the pause, and the pause is 0 or 1. For example, a scale of 2 gives
    /// 2 while running and 0 while paused. The scale itself survives the pause.
    /// </summary>
    public TimeDleta(int index)
    {
        mTimeScale = 1;
        mPause = 1;
        mIndex = index;
    }

    public float value
    {
        get { return mTimeScale * mPause; }
    }
}

/// <summary>
/// 时间系统
/// </summary>
public class TimerSys
{

    /// <summary>
    /// 起始时间
    /// </summary>
    private float mBeginTime;

    /// <summary>
    /// 最后时间
    /// </summary>
    private float mLastTime;

    /// <summary>
    /// 间隔时间
    /// </summary>
    private float mDelatTime;


    /// <summary>
    /// 时间层级控制
    /// </summary>
    private List<TimeDleta> mTimedletaList;

    public TimerSys()
    {
        mTimedletaList = new List<TimeDleta>();
        // There are two layers, indices 0 and 1. An index above the last is logged and ignored by
        // the setters and reads as 0.
        mTimedletaList.Add(new TimeDleta(0));
        mTimedletaList.Add(new TimeDleta(1));

        mLastTime = 0;
        mBeginTime = 0;
        // 0.033 s, about one frame at 30 fps, is used until the first Update.
        mDelatTime = 0.033f;
    }

    public void SpealInit()
    {
        // Resets the baseline to now, so the first delta does not cover the whole time since
        // startup.
        mLastTime = Time.unscaledTime;
        mBeginTime = Time.unscaledTime;
        mDelatTime = 0.033f;
    }

    /// <summary>
    /// 增量时间
    /// </summary>
    public float delatTime
    {
        get { return mDelatTime; }
    }

    /// <summary>
    /// 控制层级的暂停
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_pause"></param>
    public void SetTimePause(int _index, bool _pause)
    {
        if (_index > mTimedletaList.Count - 1)
        {
            Debug.LogError("Error! Timer Index is Error!");
            return;
        }

        mTimedletaList[_index].mPause = _pause ? 0 : 1;
    }

    /// <summary>
    /// 控制层级的时间缩放
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_scale"></param>
    public void SetTimeScale(int _index, float _scale)
    {
        if (_index > mTimedletaList.Count - 1)
        {
            Debug.LogError("Error! Timer Index is Error!");
            return;
        }

        mTimedletaList[_index].mTimeScale = _scale;
    }


    /// <summary>
    /// 获取层级的时间值
    /// </summary>
    /// <param name="_index"></param>
    public float GetTimevalue(int _index)
    {
        if (_index > mTimedletaList.Count - 1)
        {
            Debug.LogError("Error! Timer Index is Error!");
            return 0;

        }
        return mTimedletaList[_index].value;
    }

    /// <summary>
    /// 时间刷新
    /// </summary>
    public void Update()
    {
        // Uses unscaled time, so Time.timeScale does not change the delta.
        float _now = Time.unscaledTime;
        mDelatTime = _now - mLastTime;
        mLastTime = _now;
    }
}
