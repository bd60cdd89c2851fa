/*
 * Runs the pair's mid attack. Enter starts the midatk motion and animation and turns the
 * mid-attack effect on, and Exit turns it off again. When the motion ends it broadcasts
 * Event_PairState_midAtkEnd rather than a direct switch to normal flight.
 */
using UnityEngine;
public class EState_PairMidAtk : SpriteStateBase 
{
    public EH_PairMotion mPairMotion;
    public EH_PairEffect mPairEft;
    public SpriteStateBase mLastState;
    public EState_PairMidAtk() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mPairMotion = _entity.GetEntityHandler<EH_PairMotion>();
        mPairEft = _entity.GetEntityHandler<EH_PairEffect>();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mPairMotion.ChangeState(ePairMoveType.midatk, MoveEnd);
        mPairMotion.PlayAnimation(eAnimationState.midatk);
        mPairEft.SetMidAtkEnable(true);
    }

    private void MoveEnd()
    {
        Event_PairState_midAtkEnd evt = new Event_PairState_midAtkEnd();
        mSprite.BroadCastEvent(evt);
    }

    public override void Exit()
    {
        mPairEft.SetMidAtkEnable(false);
    }

    public override void Update()
    {

    }
}
