/*
 * Death state for the pair. Create marks the pair dead, disables its colliders and stops movement
 * and motion straight away. Enter switches to the dead move mode, plays idle and plays the death
 * sound.
 */
using UnityEngine;


public class EState_PairDead : SpriteStateBase
{
    public SpritePair mSprPair;
    public EH_PairMotion mPairMotion;
    public EH_PairMove mPairMove;
    public EState_PairDead() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mSprPair = _entity as SpritePair;
        mPairMotion = _entity.GetEntityHandler<EH_PairMotion>();
        mPairMove = _entity.GetEntityHandler<EH_PairMove>();
        mSprPair.mIsDead = true;
        mSprPair.SetColliderEnable(false);
        mPairMove.StopMove();
        mPairMotion.Stop();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mPairMotion.ChangeState(ePairMoveType.dead, null);
        mPairMotion.PlayAnimation(eAnimationState.idle);

        MHGlobalData data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        data.PlayAudio(eSoundPlay.g_playdeadboom, false);

    }

    public override void Exit()
    {
        // Exit turns the colliders back on but leaves mIsDead set.
        mSprPair.SetColliderEnable(true);
    }

    public override void Update()
    {

    }
}
