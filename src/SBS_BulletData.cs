/*
 * Serializable settings for one bullet pattern: a target object, appearance, output and shoot
 * modes, several amount counts, and repeat and delay timings.
 */
using UnityEngine;

//一次弹幕的配置
[System.Serializable]
public class SBS_BulletData
{
    public GameObject mTarget;
    public eBulletAppearPosType mAppearType;
    public eBulletOutType mBulletOutType;
    public eShootBulletMode mShootMode;
    public int mMaxAmout;
    public int mMinAmout;
    public int mBossAroundAmout;
    public int mScatterAmout;
    public int mMultipleShoot;
    public float mMultipleTime;
    public float mShootDelayTime;
}
