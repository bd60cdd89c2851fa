///EState_CommonIdle
///自定义精灵，空闲播放动画,

using UnityEngine;

public class EState_CommonIdle : SpriteStateBase
{
    public SpriteUnit mSpriteUnit;

    public eConfigIdleType mType;

    //是否播放动画
    public bool mIsPlayAnimation;

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        //播放精灵动画
        if(mIsPlayAnimation == true)
        {
            mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
        }        
    }

    /// <summary>
    /// Exit and Update have no work to do.
    /// </summary>
    public override void Exit()
    {

    }

    public override void Update()
    {

    }
}
