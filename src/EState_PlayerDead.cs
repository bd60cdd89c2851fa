/*
 * Death state for a single player sprite. Enter stops its 2D movement and rotation, plays the role
 * death sound effect by name and turns off the water effect. Create only caches the animator,
 * motion and effect handlers, and Exit and Update do nothing.
 */
using DevTools;
using UnityEngine;

public class EState_PlayerDead : SpriteStateBase 
{
    EH_TK2DAnimator mAnimator;
    EH_2DMotion m2DMotion;
    EH_Effect mEffect;
    public EState_PlayerDead() { }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mAnimator = _entity.GetEntityHandler<EH_TK2DAnimator>();
        m2DMotion = _entity.GetEntityHandler<EH_2DMotion>();
        mEffect = _entity.GetEntityHandler<EH_Effect>();
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }

    public override void Enter()
    {
        m2DMotion.StopMove();
        m2DMotion.StopRotate();
        MHGlobalData data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        data.mSoundMgr.PlaySoundEffect(eSoundRes.Roledie.ToString(), false);
        mEffect.SetWaterEffect(false);
    }

    public override void Exit()
    {
        
    }
    public override void Update()
    {

    }
}
