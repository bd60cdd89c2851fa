/*
 * Controls an ice thorn trap. It plays its attack animation and trigger sound on a trigger-sparkle
 * event, and plays its dead animation once the player pair is more than 100 units past it along X.
 */
using UnityEngine;

public class EH_Trap_IceThorn : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected SpritePair mPair;
    protected bool mIsOver;
    public EH_Trap_IceThorn()
    { }

    //=================================
    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        mSelfUnit.mAnimator.PlayAnimation(eAnimationState.attack);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.TriggerSound, mSelfUnit.mSpriteStamp);
    }

    //================================

    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        MHUnit mHUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mPair = mHUnit.mainPlayer;
        mIsOver = false;
    }

    //创建结束
    public override void CreateEnd()
    {

    }


    //注销
    public override void Destory()
    {
        mSelfUnit = null;
    }

    //更新
    public override void Update()
    {
        if (!mIsOver)
        {
            // The distance is positive only when the pair is to the right of the thorn. For
            // example, a pair at x 350 and a thorn at x 200 gives 150, which sets mIsOver and ends
            // the check for good.
            float distance = mPair.mRoot.transform.position.x - mSelfUnit.mRoot.transform.position.x;

            if (distance > 100)
            {
                mIsOver = true;
                mSelfUnit.mAnimator.PlayAnimation(eAnimationState.dead);
            }

        }
    }

}
