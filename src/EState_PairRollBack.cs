/*
 * Knocks the pair back with the injure animation, choosing the move mode from mStateParameter.
 * When that motion ends, MoveEnd asks for a return to normal flight.
 */
using UnityEngine;

public class EState_PairRollBack : SpriteStateBase 
{
    public EH_PairMotion mPairMotion;
    public StateParameter mStateParameter;
    public EState_PairRollBack() { }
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
        // A mRollBackState of 0 picks the rollmid motion, and any other value picks injureBreak;
        // mStateParameter must be assigned before Enter.
        if (mStateParameter.mRollBackState == 0)
        {
            mPairMotion.ChangeState(ePairMoveType.rollmid, MoveEnd);
        }
        else
        {
            mPairMotion.ChangeState(ePairMoveType.injureBreak, MoveEnd);
        }
        mPairMotion.PlayAnimation(eAnimationState.injure);
    }

    private void MoveEnd()
    {
        Event_PairState_SwitchState evt = new Event_PairState_SwitchState();
        evt.mChangeState = ePairState.normalfly;
        mSprite.BroadCastEvent(evt);
    }

    public override void Exit()
    {

    }

    public override void Update()
    {

    }
}
