/*
 * Inspector data for a bullet: how it moves and harms, its speed settings, its spin and its
 * lifetime.
 */
using UnityEngine;

//子弹
public class SStamp_Bullet : SpriteStampBase
{
    public BulletMoveType mMoveType;
    public BulletHarmType mHarmType;
    public eBulletSpeedType mSpeedType;
    public float mSpeed;
    public float mMaxSpeed;
    public bool mRotate;
    public float mRotateSpeed;
    public float mLifeTime;
}
