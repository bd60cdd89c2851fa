/*
 * Serializable movement settings with facing flags, a speed, an EaseType and a list of point
 * objects.
 */
using UnityEngine;

//移动配置
[System.Serializable]
public class SBS_NormalMove
{
    public bool mIsTurn;
    public eUnitMoveType mType;
    public float mSpeed;
    public bool mIsHeadFront;
    public bool mIsStartFace;
    public EaseType mMoveType;
    public bool mIsPointLoop;
    public bool mIsRandomOrigin;
    public GameObject[] mPointList;
}
