/*
 * Acts as a state with empty enter, exit and update hooks that never blocks a transition. Its
 * Create only runs the base setup.
 */
using UnityEngine;

/// <summary>
/// 人物默认状态
/// </summary>
public class EState_DefultAnimation : SpriteStateBase
{
	private EH_TK2DAnimator mAnimator;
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

	}



	public override void Exit()
	{
	}

	public override void Update()
	{

	}
}
