/*
 * Fires boss bullets through the shared GLP_ShootStrategy by overriding hooks of
 * EState_Elite_Base, and uses two attack points. For each single shot, StartToSingleShoot maps the
 * appear type in mShootData to spawn points: BossPos1 to the AtkPos1 child, BossPos2 to the
 * AtkPos2 child, BossAround to a fan of points around the unit, and anything else to the unit's
 * position. It then plays a sound and, at each point, fires one bullet to the left or a fan of
 * directions when the scatter settings ask for it. Create looks up both children and Enter fetches
 * the strategy that shooting and GroupShootEnd use.
 */
using UnityEngine;
using System.Collections.Generic;

using DataBundle;

public class EState_Boss_ThunderHead : EState_Elite_Base
{
    /// <summary>
    /// Assigned in Enter, so no shot or group end can be handled before Enter.
    /// </summary>
    protected GLP_ShootStrategy mShootStrategy;
    protected Transform mAtkPos;
    /// <summary>
    /// The second attack point. Only BossPos2 reads it.
    /// </summary>
    protected Transform mAtkPos2;

    protected override void StartToSingleShoot()
    {
        base.StartToSingleShoot();

        //出生点
        List<Vector3> posList = new List<Vector3>();

        switch (mShootData.mAppearType)
        {
            case eBulletAppearPosType.BossPos1:
                posList.Add(this.mAtkPos.position);
                //音效
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
                    mSpriteUnit.mSpriteStamp, false);
                break;
            case eBulletAppearPosType.BossPos2:
                posList.Add(this.mAtkPos2.position);
                //音效
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
                    mSpriteUnit.mSpriteStamp, false);
                break;
            case eBulletAppearPosType.BossAround:
                // 30 per spawn point. For example, 4 points give a 120 spread, which is passed
                // with 200 and the unit's position.
                float angle = mShootData.mBossAroundAmout * 30f;
                List<Vector3> list = GetLeftScatterPos(mShootData.mBossAroundAmout, angle, 200f,
                    mSpriteUnit.mRoot.transform.position);
                // The list is empty here, so this just fills it with the fan points.
                posList.InsertRange(0, list);
                //音效
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_comebullent);
                break;
            default:
                posList.Add(mSpriteUnit.mRoot.transform.position);
                break;
        }

        for (int i = 0; i < posList.Count; i++)
        {
            Vector3 pos = posList[i];

            //判定是否发射多个子弹
            bool isDirect = false;
            int bulletCount = 1;
            // Needs an amount above 1 and one of the two scatter modes. Otherwise every point
            // fires one bullet with isDirect false.
            if (mShootData.mScatterAmout > 1)
            {
                if (mShootData.mShootMode == eShootBulletMode.NoTarget_LeftScatter
                    || mShootData.mShootMode == eShootBulletMode.Target_Scatter)
                {
                    isDirect = true;
                    bulletCount = mShootData.mScatterAmout;
                }
            }

            //处理发射
            if (bulletCount == 1)
            {
                //创建
                mShootStrategy.StartToBossBulletShoot(mSpriteUnit, pos, mShootData,
                    isDirect, Vector3.left);

            }
            else
            {
                //计算angle
                float angle = bulletCount * Random.Range(15f, 30f);
                List<Vector3> leftDirect = GetLeftScatterDirect(
                    bulletCount, angle);

                // The whole fan fires from each spawn point, so the bullet total is the number of
                // points times bulletCount.
                for (int j = 0; j < leftDirect.Count; j++)
                {
                    mShootStrategy.StartToBossBulletShoot(mSpriteUnit, pos, mShootData,
                        isDirect, leftDirect[j]);
                }
            }


        }
    }

    protected override void GroupShootEnd()
    {
        mShootStrategy.BossShootEnd();
    }


    /// <summary>
    /// The remaining overrides only call the base.
    /// </summary>
    protected override void ComeOutEnd()
    {
        base.ComeOutEnd();
    }

    public override void StartToExecuteBullet(SBS_BulletData _Bulletdata)
    {
        base.StartToExecuteBullet(_Bulletdata);
    }

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);

        // Both children are looked up once here and must exist under the unit for BossPos1 and
        // BossPos2 shots.
        mAtkPos = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "AtkPos1");

        mAtkPos2 = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "AtkPos2");
    }

    public override void Enter()
    {
        base.Enter();

        MHGame mGameHandler = ToolInterface.GetMoudleHandler<MHGame>();

        mShootStrategy = mGameHandler.mShootStrategy;

    }

    public override void Exit()
    {
        base.Exit();

    }

    public override void Update()
    {
        base.Update();
    }
}
