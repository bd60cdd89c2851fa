/*
 * Plays the pair's hit jump. Enter starts the jump motion with MoveEnd as its callback and zooms
 * the camera to 0.9. At the midpoint between the two players it plays an effect and broadcasts a
 * start event, then it plays a sound. When the jump motion finishes, MoveEnd asks for normal
 * flight, and Exit restores the zoom to 1.
 */
using UnityEngine;

public class EState_PairHitJump : SpriteStateBase 
{
    protected MHCameraMove mCameraMove;
    public EH_PairMotion mPairMotion;
    public EH_PairEffect mPairEft;
    public EState_PairHitJump() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mPairMotion = _entity.GetEntityHandler<EH_PairMotion>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mPairEft = _entity.GetEntityHandler<EH_PairEffect>();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mPairMotion.ChangeState(ePairMoveType.jump, MoveEnd);
        mPairMotion.PlayAnimation(eAnimationState.hitjump);
        
        mCameraMove.SetZoomTarget(0.9f);
        SpritePair sprpair = mSprite as SpritePair;
        Vector3 pos1 = sprpair.mWomanPlayer.mRoot.transform.position;
        Vector3 pos2 = sprpair.mManPlayer.mRoot.transform.position;
        // The midpoint is the average of the two positions: (0,0) and (100,40) give (50,20).
        Vector3 midpos = (pos1 + pos2) * 0.5f;
        mPairEft.PlayHitJump(midpos);

        Event_PairState_HitJumpStart evt = new Event_PairState_HitJumpStart();
        evt.mHitPos = midpos;
        EventInterface.BroadCastEvent(evt);

        MHGlobalData data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        data.PlayAudio(eSoundPlay.g_hitjump, false);

    }
    private void MoveEnd()
    {
        Event_PairState_SwitchState evt = new Event_PairState_SwitchState();
        evt.mChangeState = ePairState.normalfly;
        mSprite.BroadCastEvent(evt);
    }
    public override void Exit()
    {
         mCameraMove.SetZoomTarget(1);
    }

    public override void Update()
    {

    }
}
