/*
 * Adds mTargetValue for each enemy death and, whenever the total reaches 1, heals the main
 * player's pair by one point and fires the skill trigger. Initialize caches the pair data and
 * resets the total.
 */
using UnityEngine;

/// <summary>
/// 击杀敌人恢复母体血量
/// </summary>
public class SE_FeelBlood : SkillExecuterBase
{
	protected PairData mPairData;
	// 每个敌人累积的血量(0.2,就是五个敌人一滴血)
	public float mTargetValue;
	protected float mAccumulate;

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
	{
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		if (spr == null || spr.mSpriteStamp.mBaseType != eEditorSpriteType.Enemy)
		{
			return;
		}
		mAccumulate += mTargetValue;
		if (mAccumulate >= 1)
		{
			// Resetting to 0 instead of subtracting 1 drops any overshoot: with 0.4, the third
			// kill reaches 1.2, heals 1 and loses the extra 0.2. A value of 1 or more heals on
			// every kill, but only by 1.
			mAccumulate = 0;
			mPairData.HpChange(1);
			SkillTrigger();
		}
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mTargetValue = (float)mSingleSkillTray.mConfig.value1;
		mAccumulate = 0;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mPairData = ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer.mPairData;
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mPairData = null;
	}
}
