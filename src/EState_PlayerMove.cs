/*
 * Create passes the mInputHander field to the head motion handler through InitInputHandler. Enter,
 * Exit and Update are empty, so this state adds no behaviour of its own after creation.
 */
using DevTools;
using UnityEngine;

public class EState_PlayerMove : SpriteStateBase 
{
    InputHandle mInputHander;
    EH_2DMotionHead m2DMotion;
    public EState_PlayerMove() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        m2DMotion = _entity.GetEntityHandler<EH_2DMotionHead>();
        m2DMotion.InitInputHandler(mInputHander);
    }
    
    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {

    }

    public override void Exit()
    {

    }

    public override void Update()
    {

    }
}
