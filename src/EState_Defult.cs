/*
 * Acts as a default state that always allows exit. Its Create looks up the entity's
 * EH_LegacyAnimator. If there is none, it sets mIsDone, and EntityStateMachine.Update then calls
 * ChangeToDefult.
 */
using UnityEngine;
/// <summary>
/// 默认状态
/// </summary>
public class EState_Defult : SpriteStateBase
{
    private EH_LegacyAnimator mAnimatior;

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);


        mAnimatior = _entity.GetEntityHandler<EH_LegacyAnimator>();
        if (mAnimatior == null)
        {
            mIsDone = true;
            return;
        }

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
