/*
 * Sends a unit toward the main player in one of two modes, chosen by mMoveType at creation.
 * Player_Straight aims once at the player. Player_RandomPot re-aims at a random height near the
 * player every 0.5 seconds on a TimeTick. That re-aiming stops once the unit is within 20 units
 * right of the player, and from then on it keeps its heading and stops rotating.
 */
using UnityEngine;

/// <summary>
/// 随机飞向 玩家身边
/// </summary>
public class EH_2DMoveToPlayer : EH_2DMoveBase
{
	private SpriteUnit mSpriteUnit;
	private SpritePair mSpritePair;
	private MHUnit mUnit;
	private TimeTick mTimeTick;

	private const float mCountFixX = 100;

	public void Init(SpriteUnit _unit)
	{
		mSpriteUnit = _unit;
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mSpritePair = mUnit.mainPlayer;
	}

	private void Create()
	{
		mRotateSpeed = 240f;

		if (mMoveType == eUnitMoveType.Player_Straight)
		{
			UnityEngine.Vector3 pos = mSpritePair.mRoot.transform.position;
			UnityEngine.Vector3 selfPos = mEntity.mRoot.transform.position;
			// If the unit is more than 100 right of the player, it aims 100 ahead of the player.
			// For example, player x 0 and self x 300 give a target x of 100.
			if (selfPos.x > pos.x + mCountFixX)
			{
				pos.x += mCountFixX;
			}
			UnityEngine.Vector3 direct = pos - selfPos;
			direct.Normalize();
			MoveDirectionInput(direct);

			if (mStartFace)
			{
				FaceDirect(direct);
			}
			if (mIsFace)
			{
				StartToFacePoint(pos);
			}
		}
		else if (mMoveType == eUnitMoveType.Player_RandomPot)
		{
			mTimeTick = new TimeTick();
			mTimeTick.Init(0.5f, TimeEndCallBack, -1);
			mTimeTick.Start();

			ToPlayerPosRandom();
		}

	}


	protected void TimeEndCallBack(TimeTick _tt)
	{
		// Once the unit is level with the player, or less than 20 to the player's right, it locks
		// in its current heading, stops turning and cancels the timer.
		if(mEntity.mRoot.transform.position.x < mSpritePair.mRoot.transform.position.x + 20f)
		{
			MoveDirectionInput(GetDirect());
			StopRotate();
			mTimeTick.Stop();
			return;
		}

		ToPlayerPosRandom();
	}

	protected void  ToPlayerPosRandom()
	{
		UnityEngine.Vector3 pos = mSpritePair.mRoot.transform.position;
		// The integer Range gives a vertical offset from -100 to 99 around the player's height.
		float value = UnityEngine.Random.Range(-100, 100);
		pos.y += value;
		
		
		UnityEngine.Vector3 selfPos = mEntity.mRoot.transform.position;
		if (selfPos.x > pos.x + mCountFixX)
		{
			pos.x += mCountFixX;
		}


		UnityEngine.Vector3 direct = pos - selfPos;
		direct.Normalize();
		MoveDirectionInput(direct);

		if (mIsFace)
		{
			StartToFacePoint(pos);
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
		mSpritePair = null;
		mUnit = null;
	}

	public override void Update()
	{
		if(mSpriteUnit.mTriggerActive)
		{
			base.Update();

			// mTimeTick exists only in Player_RandomPot mode.
			if(mTimeTick != null)
			{
				mTimeTick.Update();
			}
		}
	}

	public override void StopMisstion()
	{
		base.StopMisstion();
		if (mTimeTick != null)
		{
			mTimeTick.Stop();
		}
	}
}
