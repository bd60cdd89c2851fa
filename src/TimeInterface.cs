/*
 * Static front for timing. The delta-time properties read the shared TimerSys, which
 * TimeMgr.UpdateTime advances. Each Add method packs a callback into a timer request and sends it
 * through Interface.Call, so nothing is scheduled in this class itself.
 */
using UnityEngine;

/// <summary>
/// 时间接口：帧回调和定时器加到当前Stage(IT_)或静态Stage(ITS_)的计时系统
/// </summary>
public class TimeInterface
{
    public static TimerSys instance = new TimerSys();

    //受timescale影响的增量时间
    public static float delatTime
    {
        // Scaling happens at read time: at timeScale 0.5, a raw 0.02 reads here as 0.01, while
        // delatSolidTime still reads 0.02.
        get { return instance.delatTime * Time.timeScale; }
    }

    //不受timescale影响的增量时间
    public static float delatSolidTime
    {
        get { return instance.delatTime; }
    }

    public static void AddFrame(TimeCallBack _callback)
    {
        // This class requests a per-frame callback as a tick time of 0 with a count of -1.
        // AddFrameStatic sends the same values in the static-stage request.
        Interface.Call(new IT_Timer_AddTimer() { mTickTime = 0, mCallBack = _callback, mCount = -1 });
    }

    public static void AddFrameStatic(TimeCallBack _callback)
    {
        Interface.Call(new ITS_Timer_AddTimer() { mTickTime = 0, mCallBack = _callback, mCount = -1 });
    }

    public static void AddFiexFrame(TimeCallBack _callback)
    {
        Interface.Call(new IT_Timer_AddFiexFrame() { mCallBack = _callback });
    }

    public static void AddTimer(float _tickTime, TimeCallBack _callback, int _count = 1, bool _isSolid = false)
    {
        Interface.Call(new IT_Timer_AddTimer() { mTickTime = _tickTime, mCallBack = _callback, mCount = _count, misSolidTime = _isSolid });
    }
}
