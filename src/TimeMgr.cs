/*
 * Exposes Unity's frame and fixed delta times, and UpdateTime advances the TimerSys that
 * TimeInterface reads.
 */
using UnityEngine;

public class TimeMgr
{
    public static TimeMgr instance = new TimeMgr();

    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }

    public static float fiexeddeltaTime
    {
        get { return Time.fixedDeltaTime; }
    }

    public void UpdateTime()
    {
        TimeInterface.instance.Update();
    }
}
