/*
 * On each enemy death, with chance mRateValue, takes every crystal whose root object is active and
 * fires the skill trigger. The chance and the round-based life come from the config.
 */
using UnityEngine;

/// <summary>
/// 击杀敌人时有机会收取全屏的水晶
/// </summary>
public class SE_CrystalSearch : SkillExecuterBase
{
	protected MHUnit mUnit;
	// 一百分化机率
	public float mRateValue;

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
	{
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		// Random.Range(0, 1f) returns a value in [0, 1], so mRateValue acts as a fraction: 0.3
		// passes about 30% of kills and 0 passes none.
		if (spr == null || spr.mSpriteStamp.mBaseType != eEditorSpriteType.Enemy || Random.Range(0, 1f) >= mRateValue)
		{
			return;
		}
		//在屏幕中的才激活
		TakeCrystals(mUnit, _unit => _unit.mRoot.activeSelf);
		// The trigger fires whether or not TakeCrystals found anything.
		SkillTrigger();
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mRateValue = (float)mSingleSkillTray.mConfig.value1;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mUnit = null;
	}
}
