/*
 * Enter puts the pair into the idle move mode with the idle animation, and nothing else. No end
 * callback is passed, so this state never asks for a state change by itself.
 */
using UnityEngine;

public class EState_PairAutoFly : SpriteStateBase 
{
    public EH_PairMotion mPairMotion;
    public EState_PairAutoFly() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mPairMotion = _entity.GetEntityHandler<EH_PairMotion>();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mPairMotion.ChangeState(ePairMoveType.idle,null);
        mPairMotion.PlayAnimation(eAnimationState.idle);
    }

    public override void Exit()
    {

    }

    public override void Update()
    {

    }
}
