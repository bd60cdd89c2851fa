/*
 * Spreads a list of already-created bullets across a 150 degree fan centred on a given rotation.
 * Each bullet's 2D move handler faces and travels along its own direction, and a bullet without
 * one gets a new handler built from its bullet stamp's speed.
 */
using System.Collections.Generic;
using UnityEngine;

//Bullet 发射器需要的公式逻辑
public class BulletEmitterFactory
{
    public BulletEmitterFactory()
    {
    }

    //将散射的子弹 排成150度射出
    public static void ScatteringToSemicircle(List<SpriteUnit> _bulletList,Quaternion _rootQuate)
    {
        int bulletnum = _bulletList.Count;


        float startAngler = 150;

        //子弹之间的平均角度
        float averageAngle = startAngler / (bulletnum-1);

        //起始角度 从该角度开始排序
        float startAngle = -startAngler*0.5f;  

        for (int i = 0; i < bulletnum;i++ )
        {
            SpriteUnit su = _bulletList[i];

            // Five bullets are 37.5 degrees apart, giving angles of -75, -37.5, 0, 37.5 and 75.
            float angler = startAngle + averageAngle * i;

            
            //以该角度 计算出子弹的发射方向
            Vector2 direct = GraphTools.GetDirectByAngle2D(angler);

            //该发射方向依照某个角度来 旋转的 
            direct = _rootQuate * direct;

            EH_2DMoveBase move = su.mMoveBase as EH_2DMoveBase;
            SStamp_Bullet bulletmsg = su.mRoot.GetComponent<SStamp_Bullet>();

            if(move == null)
            {
                move = new EH_2DMoveBase();
                move.mSpeed = bulletmsg.mSpeed;
                su.AddMoveHandler(move);
            }

            move.FaceDirect(direct);
            move.MoveDirectionInput(direct);
        }
    }
}
