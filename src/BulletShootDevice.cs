/*
 * Fires one bullet from a fixed position, optionally repeated. Start fires at once and, when the
 * data asks for more than one shot, sets up a TimeTick that fires the remaining shots at a fixed
 * interval as the owner calls Update. Each shot is built by the unit factory, and the speed of its
 * first 2D move handler is raised toward the stamp's maximum according to difficulty. mIsOver
 * becomes true when the last shot is due, and Destory stops the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletShootDevice
{
    public bool mIsOver = false;

    public bool mIsOverride = false;

    protected SpriteUnit mShooter;

    protected Vector3 mShootPos;

    protected SBS_BulletData mShootData;

    protected MapToUnitFactory mFactory;

    protected TimeTick mTimetick;

    public Vector3 mDirect = Vector3.left;

    protected int mDifficult;

    public BulletShootDevice()
    {
    }

    public void Start(SpriteUnit _shooter, SBS_BulletData _bulletdata, Vector3 _pos, MapToUnitFactory _factory, int _diffcult)
    {
        mShooter = _shooter;
        mShootPos = _pos;
        mShootData = _bulletdata;
        mIsOver = false;
        mFactory = _factory;
        mDifficult = _diffcult;
        
        if (mShootData.mMultipleShoot > 1)
        {
            mTimetick = new TimeTick();
            // Start fires the first shot itself, so the timer gets one fewer repeat:
            // mMultipleShoot 3 gives two timed shots.
            mTimetick.Init(mShootData.mMultipleTime, TimeTickEvent, mShootData.mMultipleShoot - 1, false);
            mTimetick.Start();
        }else
        {
            mIsOver = true;
        }
        Shoot();
    }

    protected void TimeTickEvent(TimeTick _tt)
    {
        Shoot();

        if (_tt.mEnd)
        {
            mIsOver = true;
        }
    }

    protected void Shoot()
    {
        SpriteUnit bullet = mFactory.CreateBulletSuper(mShootData, mShootPos, mIsOverride,mDirect);

        List<SpriteHandler> shlist = bullet.GetHandlerList();
        for(int i = 0 ;i < shlist.Count;i ++)
        {
            EH_2DMoveBase move = (shlist[i] as EH_2DMoveBase);

            if(move != null)
            {
                SStamp_Bullet sb = bullet.mSpriteStamp as SStamp_Bullet;

                if (sb != null)
                {
                    //根据难度 调整子弹速度
                    float addspeed = (sb.mMaxSpeed - sb.mSpeed) * (mDifficult / 10.0f);

                    // Difficulty counts as tenths of the gap up to mMaxSpeed: speed 4, max 8 and
                    // difficulty 5 give 4 + 4 * 0.5 = 6.
                    float curSpeed = sb.mSpeed + addspeed;

                    move.mSpeed = curSpeed;
                }

                break;
            }
        }
    }

    public void Destory()
    {
        if (mTimetick != null)
        {
            mTimetick.Destory();
            mTimetick = null;
        }
    }

    public void Update()
    {
        if (mTimetick != null)
        {
            mTimetick.Update();
        }
    }
}
