///EState_Atk_SkullFly
///骷髅

using UnityEngine;
using DataBundle;
using Lib.BelveTixDevTools;
using Lib;

public class EState_Atk_SkullFly : SpriteStateBase
{
    /// <summary>
    /// Assigned from outside this class before Create runs; Create, UpdateRange and Enter all read
    /// it, and Exit clears it.
    /// </summary>
    public SpriteUnit mSpriteUnit;

    protected MHUnit mUnit;

    protected SpritePair mSpritePair;

    /// <summary>
    /// Distance that starts the dive, rolled once in Create as 500 plus the int overload of
    /// Random.Range(-100, 100), whose upper bound is exclusive, so it falls between 400 and 599.
    /// </summary>
    protected float mAtkRange;

    /// <summary>
    /// Latch for the dive: once UpdateRange sets it, Update stops measuring distance, so the attack
    /// setup runs only once. Create sets it false and Enter does not reset it.
    /// </summary>
    protected bool mIsAtk;

    protected EH_2DMoveToPlayer mMovePlayerEH;

    /// <summary>
    /// 飞行特效脚步
    /// </summary>
    protected GameObject mAtkEft;

    /// <summary>
    /// 范围攻击
    /// </summary>
    protected void UpdateRange()
    {
        Vector3 playerPos = mSpritePair.mRoot.transform.position;
        Vector3 myPos = mSpriteUnit.mRoot.transform.position;

        float mydis = Vector3.Distance(playerPos, myPos);

        // The check is inclusive. With a range of 480, a distance of exactly 480 already starts
        // the attack.
        if (mydis <= mAtkRange)
        {
            mIsAtk = true;
            mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.attack);
            // From here on, the unit's move-to-player handler runs at 450. Nothing in this class
            // sets the speed back.
            mMovePlayerEH.mSpeed = 450;
            mAtkEft.SetActive(true);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound,
                mSpriteUnit.mSpriteStamp, false);
        }
    }
    //-------@End Custom Function

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);

        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();

        mSpritePair = mUnit.mainPlayer;

        //计算攻击距离
        mAtkRange = 500 + UnityEngine.Random.Range(-100, 100);
        mIsAtk = false;

        // Fetched once here so that UpdateRange can change this handler's speed directly.
        mMovePlayerEH = mSpriteUnit.GetEntityHandler<EH_2DMoveToPlayer>();

        //获取飞行特效
        mAtkEft = ToolsEx.FindScriptInChild<Transform>(mSpriteUnit.mRoot, "L2_guaiwu2").gameObject;
        // Kept hidden until UpdateRange turns it on when the player comes within range.
        mAtkEft.SetActive(false);
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        //播放精灵动画
        mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
    }

    public override void Update()
    {
        base.Update();

        if (mIsAtk == false)
        {
            //距离未进入判定
            UpdateRange();
        }
    }

    public override void Exit()
    {
        // Only the unit reference is dropped; the effect, the handler and the latch keep their
        // values.
        mSpriteUnit = null;
    }
}
