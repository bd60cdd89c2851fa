/*
 * Drives an enemy through three phases counted in mState. In phase 0 it drifts along +x while
 * closing the vertical gap to the main player. Once in range, phase 1 winds up on a 0.5 second
 * timer. Phase 2 then charges along -x until the state is left. Update dispatches on mState, and
 * the timer only advances while mState is 1.
 */
using UnityEngine;

public class EState_Atk_Dorado : SpriteStateBase 
{
	public SpriteUnit mSpriteUnit;
	protected int mState;
	protected MHUnit mUnit;
	protected SpritePair mSpritePair;
	protected float mAtkRange;
	protected TimeTick mTimetick;
	protected float mBackSpeed = 200;
	protected float mAtkSpeed = 900;

	public EState_Atk_Dorado () {}

	protected void UpdateSeek()
	{
		Vector3 playerPos = mSpritePair.mRoot.transform.position;
		Vector3 spritePos = mSpriteUnit.mRoot.transform.position;
		float yOffset = playerPos.y - spritePos.y;
		spritePos.x += TimeMgr.deltaTime*mBackSpeed;
		// Each frame closes 1.2 times the remaining vertical gap per second, so the gap shrinks
		// roughly exponentially: a gap of 100 with deltaTime 0.02 drops to 97.6.
		spritePos.y += yOffset * 1.2f * TimeMgr.deltaTime;
		mSpriteUnit.mRoot.transform.position = spritePos;
		float dis = Mathf.Abs(playerPos.y - spritePos.y);
		// Only the vertical distance is checked against mAtkRange, which Create sets to 50.
		if (dis <= mAtkRange)
		{
			mState = 1;
			mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.preatk);
			mTimetick = new TimeTick();
			mTimetick.Init(0.5f, TimeEnd, 1, false);
			mTimetick.Start();
			ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.AttackSound,
				mSpriteUnit.mSpriteStamp, false);
		}
	}
	
	protected void TimeEnd(TimeTick _tt)
	{
		mState = 2;
		mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.attack);
	}

	protected void UpdateAtk()
	{
		Vector3 spritePos = mSpriteUnit.mRoot.transform.position;
		spritePos.x += -TimeMgr.deltaTime*mAtkSpeed;
		mSpriteUnit.mRoot.transform.position = spritePos;
	}

	
	public override void Create (SpriteBase _entity)
	{
		base.Create (_entity);
		mUnit = ToolInterface.GetMoudleHandler<MHUnit> ();
		mSpritePair = mUnit.mainPlayer;
		mAtkRange = 50;
		mState = 0;
        MHMap map = ToolInterface.GetMoudleHandler<MHMap>();
        int difficult = map.SecrtionMgr.mLevelDataMgr.runDifficult;
        // Dividing by 10f keeps the fraction: difficulty 5 adds 0.5 * 300, raising the charge
        // speed from 900 to 1050.
        float add = difficult / 10f;
        mAtkSpeed += add * 300;
	}

	public override bool CanExit (SpriteStateBase _data)
	{
		return true;
	}

	public override void Enter ()
	{
		mSpriteUnit.mAnimator.PlayAnimationFade(eAnimationState.idle);
	}

	public override void Exit ()
	{
		mSpriteUnit = null;
		if(mTimetick != null)
		{
			mTimetick.Destory();
			mTimetick = null;
		}
	}

	public override void Update ()
	{
		base.Update ();
		if(mState == 0)
		{
			UpdateSeek();
		}
		else if(mState == 1)
		{
			mTimetick.Update();
		}
		else if(mState == 2)
		{
			UpdateAtk();
		}
	}
}
