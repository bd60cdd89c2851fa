/*
 * Runs a three-step trigger for a SpriteUnit: state 0 waits for the trigger condition, state 1
 * waits for the unit to pass the left edge of the screen, and state 2 is final. DistanceX fires
 * when the unit is close enough ahead of the main player on X. ObjDead fires when the
 * UnitDeadCollection built from the stamp's mDeadObjs invokes DeadAllObjEvent. Firing calls
 * TriggerEnd, and passing the edge calls OutScreenLine. Init must run before Update and CreateEnd.
 */
using UnityEngine;


/// <summary>
/// 保存通用逻辑
/// </summary>
public class EH_TriggerHandler : SpriteHandler
{

    /// <summary>
    /// 相机
    /// </summary>
    public MHCameraMove mCameraMove;
    /// <summary>
    /// 单位
    /// </summary>
    public MHUnit mUnit;

    /// <summary>
    /// 0 is waiting, 1 is triggered and 2 is off screen.
    /// </summary>
    public int mState;

    public SpriteUnit mSpriteUnit;
    public SBS_SpriteActionTriggerStamp mTriggerStamp;
    public eActionTriggerType mTriggerType;
    protected UnitDeadCollection mUnitDeadCollect;

    public EH_TriggerHandler()
    {
    }

    public void Init(SpriteUnit _unit, SBS_SpriteActionTriggerStamp _stamp)
    {
        mSpriteUnit = _unit;
        mTriggerStamp = _stamp;
        mTriggerType = mTriggerStamp.mType;
        mState = 0;

        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();

        if(mTriggerType == eActionTriggerType.ObjDead)
        {
            mUnitDeadCollect = new UnitDeadCollection();
            mUnitDeadCollect.Initialize(_stamp.mDeadObjs, DeadAllObjEvent);
        }
    }
    

    private void Create()
    {
      
    }

    public void DeadAllObjEvent()
    {
        mState = 1;
        mSpriteUnit.TriggerEnd();
    }

    /// <summary>
    /// 查找对象
    /// </summary>
    public override void CreateEnd()
    {
        //查找现存的被动物体
        if(mUnitDeadCollect != null)
        {
            mUnitDeadCollect.Create();
        }
    }

    #region 销毁

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        Create();
    }

    public override void Destory()
    {
        base.Destory();
        mCameraMove = null;
     
        mSpriteUnit = null;
        mTriggerStamp = null;
        if(mUnitDeadCollect != null)
        {
            mUnitDeadCollect.Destory();
            mUnitDeadCollect = null;
        }
    }
    #endregion

    public override void Update()
    {
        //等待时间
        if(mState == 0)
        {
            if(mTriggerType == eActionTriggerType.DistanceX)
            {
                Vector3 pr = mUnit.mainPlayer.mRoot.transform.position;
                Vector3 pu = mSpriteUnit.mRoot.transform.position;
                float df = pu.x - pr.x;
                // df is how far the unit is ahead of the player, so a unit already behind
                // (negative df) also fires. For example, a distance of 500 fires at 500 units or
                // less ahead.
                if(df <= mTriggerStamp.mTirggerDistance)
                {
                    mState = 1;
                    mSpriteUnit.TriggerEnd();
                }
            }
        }
        else if(mState == 1)
        {
            // The left screen edge minus a 200-unit margin. For example, a width of 1920 with the
            // camera at 5000 gives 5000-(960+200)=3840.
            float siw = DisplayTool.mScreenWidth * 0.5f + 200;
            float cem = mCameraMove.CameraPos.x;
            //左位置
            float hx = cem - siw;
            
            if(mSpriteUnit.mRoot.transform.position.x <= hx)
            {
                mSpriteUnit.OutScreenLine();
                mState = 2;
            }
        }
    }
}
