/*
 * Flies a unit in a straight line along mDirect. The base class handles the movement, and it runs
 * only while the unit's trigger is active.
 */
using UnityEngine;

/// <summary>
/// --直线 飞行
/// </summary>
public class EH_2DMoveStraight : EH_2DMoveBase
{
	private SpriteUnit mSpriteUnit;

	public UnityEngine.Vector3 mDirect;
	public void Init(SpriteUnit _unit)
	{
		mSpriteUnit = _unit;
	}

	private void Create()
	{
		// Rotation speed is fixed at 240 before movement starts. If mStartFace is set, the unit
		// first faces its direction.
		mRotateSpeed = 240f;

		MoveDirectionInput(mDirect);
		if(mStartFace)
		{
			FaceDirect(mDirect);
		}
	}

	public override void CreateEnd()
	{
		Create();
	}

	public override void StopMove()
	{
		base.StopMove();
	}

	public override void Register(SpriteBase _root)
	{
		base.Register(_root);
	}

	public override void Destory()
	{
		base.Destory();
		mSpriteUnit = null;
	}

	public override void Update()
	{
		if(mSpriteUnit.mTriggerActive)
		{
			base.Update();
		}
	}

	public override void StopMisstion()
	{
		base.StopMisstion();
	}
}
