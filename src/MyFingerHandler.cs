/*
 * Plain record of one touch: its phase, point, handled flag and an index that defaults to -1.
 */
using UnityEngine;

public class MyFingerHandler
{
    public MyFingerPhase mPhase;
    public Vector2 mPoint;
    public bool mIsHandle;
    public int mIndex = -1;
}
