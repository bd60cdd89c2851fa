/*
 * Moves an enemy up and down and fires bullets it created in advance. Create collects references,
 * detaches a web sprite and spawns one to three hidden bullets on child anchors. Enter shows those
 * bullets and tweens the unit's height from its spawn y to the y of a marker. Each frame, Update
 * advances the tween and the attack timer and stretches the web. Each time a tween ends,
 * MoveTweenCallBack picks a new height and starts the tween again. The first time, it also starts
 * a timer that plays the attack animation. That animation's atk event fires the front bullet, and
 * its end event rearms the timer while bullets remain.
 */
using UnityEngine;
using System.Collections.Generic;
using DevTools;

public class EState_Atk_Spider : SpriteStateBase
{
    protected MHMap mMap;
    protected MapToUnitFactory mFactory;
    protected int mDifficult;
    public SpriteUnit mSpriteUnit;
    /// <summary>
    /// 0 until the first height tween completes, then 1. While it is 0, UpdateMove does not advance
    /// the attack timer.
    /// </summary>
    protected int mState;

    /// <summary>
    /// Only the value 1 runs the timed shooting, in UpdateMove and MoveTweenCallBack.
    /// </summary>
    protected int mAtkType;

    protected SStamp_Enemy mStampEnemy;

    protected GameObject mRangeObj;

    protected Vector3 mOrgPos;
    protected Vector3 mTargetPos;

    protected ValueTween mHeightTween;
    /// <summary>
    /// Unscaled length of the web. UpdateCobweb divides the current span by this to get the web's y
    /// scale.
    /// </summary>
    protected float mDefultCobwebLength = 100f;
    /// <summary>
    /// Interval handed to mAtkTime.Init each time ResetTimer rearms the timer.
    /// </summary>
    protected float mAtkTimeMax = 0.35f;

    protected GameObject mCobweb;
    protected GameObject mCobwebPos;

    protected Rotate2D mBulletTray;

    /// <summary>
    /// The four anchor objects Pos1 to Pos4 that CreateBullet parents bullets to.
    /// </summary>
    protected List<GameObject> mBulletPoss;
    /// <summary>
    /// Bullets not yet fired. ShootOneBullet always takes index 0, so they leave in creation order.
    /// </summary>
    protected List<SpriteUnit> mBulletList;

    protected TimeTick mAtkTime;

    /// <summary>
    /// Counts the bounces. Its parity chooses the lower or the upper half of the next bounce range
    /// in MoveTweenCallBack.
    /// </summary>
    protected int mRandomFix;

    /// <summary>
    /// 动画事件
    /// </summary>
    /// <param name="_event"></param>
    [EventMethod(EventHandlerMode.EventMode)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        // Any event from the goout animation switches the unit to idle.
        if(_event.mState == eAnimationState.goout)
        {
            mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
        }

        if(_event.mState == eAnimationState.attack1)
        {
            //射击
            if (_event.mEvent == eAnimationEventType.atk)
            {
                ShootOneBullet();
            }
            //结束
            else if (_event.mEvent == eAnimationEventType.end)
            {
                mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);

                //只有有子弹才开始计时
                if (mBulletList.Count > 0)
                {
                    //计时
                    ResetTimer();
                }
            }
        }
        
        
    }

    protected void TimeAtkEvent(TimeTick _tt)
    {
        //触发攻击
        mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.attack1);
    }

    /// <summary>
    /// 重新开始攻击计时
    /// </summary>
    protected void ResetTimer()
    {
        // The same TimeTick is re-initialised on every call. It must already exist, and
        // MoveTweenCallBack creates it on the first tween completion.
        mAtkTime.Init(mAtkTimeMax, TimeAtkEvent, 1, false);

        mAtkTime.Start();
    }

    /// <summary>
    /// 发射一颗子弹
    /// </summary>
    protected void ShootOneBullet()
    {
        //子弹消失
        //处理子弹
        if(mBulletList.Count <= 0)
        {
            return;
        }

        //射击子弹
        SpriteUnit bulletUnit = mBulletList[0];
        // Removing the bullet from the list before setting it up means an animation event can
        // never fire the same bullet twice.
        mBulletList.RemoveAt(0);
        // Moves the bullet from its anchor to the unit's parent, so it no longer follows the
        // unit's transforms.
        bulletUnit.mRoot.transform.parent = mSpriteUnit.mRoot.transform.parent;
        SStamp_Bullet bulletStamp = bulletUnit.mRoot.GetComponent<SStamp_Bullet>();
        // Each bullet gets a new straight-to-player mover whose speed comes from its own
        // SStamp_Bullet. The calls run in this order: Init, then AddMoveHandler, then CreateEnd.
        EH_2DMoveToPlayer moveData = new EH_2DMoveToPlayer();
        moveData.mMoveType = eUnitMoveType.Player_Straight;
        moveData.mSpeed = bulletStamp.mSpeed;
        moveData.Init(bulletUnit);
        bulletUnit.AddMoveHandler(moveData);
        moveData.CreateEnd();

        //发射音效
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
            mSpriteUnit.mSpriteStamp, false);
    }

    //主位移
    protected void UpdateMove()
    {
        //高度位移
        mHeightTween.Update();

        // The height tween keeps running during this phase; only the shooting is held back.
        if(mState == 0)
        {
            //初始化，等待初始化后才进行攻击
            return;
        }

        // Only type 1 advances the attack timer; the other branch is empty.
        if(mAtkType == 1)
        {
            mAtkTime.Update();
        }
        else
        {
            
        }
    }

    protected void UpdateCobweb()
    {
        // The web is not a child of the unit (see Create), so each frame it is moved to the
        // CobwebPos anchor in x and y and keeps its own z.
        Vector3 pos = mCobweb.transform.position;

        pos.y = mCobwebPos.transform.position.y;
        pos.x = mCobwebPos.transform.position.x;

        mCobweb.transform.position = pos;

        //计算缩放
        float disY = mOrgPos.y + 100 - pos.y;
        // For example, with a start y of 1000 and the web at 800, disY is 1000 + 100 - 800 = 300
        // and the scale is 300 / 100 = 3. The scale becomes negative if the anchor rises more than
        // 100 above the start.
        float scale = disY / mDefultCobwebLength;

        mCobweb.transform.localScale = new Vector3(1f, scale, 1f);
    }

    /// <summary>
    /// ValueTween calls this with the current value and a done flag. Only the unit's y changes.
    /// </summary>
    protected void MoveTweenCallBack(float _value, bool isDone)
    {
        Vector3 pos = mSpriteUnit.mRoot.transform.position;

        pos.y = _value;

        mSpriteUnit.mRoot.transform.position = pos;

        //状态机改变
        if (isDone)
        {
            //首次攻击发射
            if (mState == 0)
            {
                mState = 1;

                //只有第一次需要计时发射子弹
                if (mAtkType == 1)
                {
                    // This runs once per Enter, because Enter sets mState back to 0, and the speed
                    // is not halved anywhere here.
                    mBulletTray.mRotateSpeed = mBulletTray.mRotateSpeed * 2;
                    mAtkTime = new TimeTick();
                    //计时
                    ResetTimer();
                }
            }

            //计算新范围
            float randomNum = (Mathf.Abs(mTargetPos.y - mOrgPos.y)) * 0.8f;

            //控制攻击范围
            float attackRange = Random.Range(0, 0.5f) + (mRandomFix % 2) * 0.5f;

            // Worked example: start 1000 and target 600 give randomNum 320. With mRandomFix at 1
            // and a roll of 0.25, attackRange is 0.75 and yPos is 600 + 240 = 840.
            float yPos = mTargetPos.y + randomNum * attackRange;
            mRandomFix++;
 
            //计算时间
            float needTime = (randomNum * attackRange) / mStampEnemy.mNormalMove.mSpeed;

            // The tween passes this method as its own callback, so the unit keeps bobbing for as
            // long as Update drives it.
            mHeightTween.Start(mSpriteUnit.mRoot.transform.position.y, yPos, needTime, MoveTweenCallBack, EaseType.linear);

        }
    }

    //-------@End Custom Function

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);

        // Registering lets AnimationEvent receive this unit's animation events, and
        // SetUpEventListen hooks up the animator side.
        mSpriteUnit.AddEventListener(this);
        mSpriteUnit.mAnimator.SetUpEventListen();
        mStampEnemy = mSpriteUnit.mSpriteStamp as SStamp_Enemy;

        // The first point of the enemy's normal-move configuration gives the target height the
        // unit first moves to.
        mRangeObj = mStampEnemy.mNormalMove.mPointList[0];

        mMap = ToolInterface.GetMoudleHandler<MHMap>();

        mFactory = mMap.SecrtionMgr.UnitFactory;

        mDifficult = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;

        //初始化引用
        mOrgPos = mSpriteUnit.mRoot.transform.position;

        mTargetPos = mRangeObj.transform.position;

        mHeightTween = new ValueTween();

        //获取蜘蛛网
        mCobweb = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "Cobweb").gameObject;
        // The web is detached to the unit's parent so that moving the unit does not carry it.
        // UpdateCobweb positions it instead.
        mCobweb.transform.parent = mSpriteUnit.mRoot.transform.parent;
        mCobwebPos = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "CobwebPos").gameObject;

        //初始化子弹
        CreateBullet();
    }

    /// <summary>
    /// 初始化子弹
    /// </summary>
    protected void CreateBullet()
    {
        mBulletTray = ToolsEx.FindScriptInChild<Rotate2D>(mSpriteUnit.mRoot, "BulletTray");

        mBulletPoss = new List<GameObject>();

        // Expects children named Pos1 through Pos4 under the unit.
        for (int i = 0; i < 4; i++)
        {
            GameObject posObj = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "Pos" + (i + 1)).gameObject;

            mBulletPoss.Add(posObj);
        }

        int bulletNumber = GetBulletNumber();

        //创建子弹
        SBS_Shooter mShooterData = mSpriteUnit.mShooterData;
        mBulletList = new List<SpriteUnit>();
        for (int i = 0; i < bulletNumber; i++)
        {
            SpriteUnit bulletUnit = mFactory.CreateBulletFromShooter(mSpriteUnit, mShooterData, Vector3.zero);

            bulletUnit.mRoot.SetActive(false);

            mBulletList.Add(bulletUnit);

            //两颗子弹特殊处理
            if(bulletNumber == 2 && i == 1)
            {
                ToolsEx.SetGameObjectParent(bulletUnit.mRoot, mBulletPoss[3].transform);
            }
            else
            {
                ToolsEx.SetGameObjectParent(bulletUnit.mRoot, mBulletPoss[i].transform);
            }
        }
    }

    //获取子弹数量
    protected int GetBulletNumber()
    {
        // Difficulty 6 or less gives 1 bullet, 7 to 8 gives 2, and anything higher gives 3.
        if (mDifficult <= 6)
        {
            return 1;
        }

        if (mDifficult <= 8)
        {
            return 2;
        }

        return 3;
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        //播放精灵动画
        mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.goout);

        //获取动画时间
        AnimationClip clip = mSpriteUnit.mAnimator.GetAnimationClip(eAnimationState.goout);

        mState = 0;

        //计算攻击方式,随机攻击
        mAtkType = Random.Range(0, 100) > 50 ? 1 : 0;
        // After this line, every Enter runs the timed-shooting path.
        mAtkType = 1;

        // The first move lasts exactly as long as the goout clip and uses ease in-out. Later
        // bounces are linear.
        mHeightTween.Start(mOrgPos.y, mTargetPos.y, clip.length, MoveTweenCallBack, EaseType.easeInOutQuad);

        //显示子弹
        for(int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].mRoot.gameObject.SetActive(true);
        }
    }

    public override void Exit()
    {
        // Exit hides the unfired bullets and drops every reference and list, so Create has to run
        // again before this state can be entered again.
        mSpriteUnit.RemoveEventListener(this);

        mSpriteUnit = null;
        mFactory = null;
        mMap = null;
        mStampEnemy = null;
        mRangeObj = null;
        mHeightTween = null;

        mCobweb = null;
        mCobwebPos = null;

        mBulletTray = null;

        mBulletPoss.Clear();
        mBulletPoss = null;

        for(int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].mRoot.gameObject.SetActive(false);
        }

        mBulletList.Clear();
        mBulletList = null;
    }

    public override void Update()
    {
        base.Update();
        // The tween updates before the web, so the web follows the unit's y from this same frame.
        UpdateMove();
        UpdateCobweb();
    }
}
