/*
 * Plays the shrink jump: Enter starts the shrinkJump motion with the goodjump animation. When that
 * motion ends, MoveEnd broadcasts a switch back to normal flight. Exit and Update are empty, so
 * all timing comes from the motion handler.
 */
using UnityEngine;
public class EState_PairShrinkJump : SpriteStateBase 
{
    public EH_PairMotion mPairMotion;
    public EState_PairShrinkJump() { }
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
        mPairMotion.ChangeState(ePairMoveType.shrinkJump, MoveEnd);
        mPairMotion.PlayAnimation(eAnimationState.goodjump);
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
