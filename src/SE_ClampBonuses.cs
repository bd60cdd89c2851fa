/*
 * Skill executor that subscribes to unit-death events through EventInterface while alive. When an
 * Enemy SpriteUnit dies by AllMidAtk or HalfMidatk, it adds mValue via GainBonuses and calls
 * SkillTrigger; Destory unsubscribes it.
 */
using UnityEngine;

/// <summary>
/// 夹击敌人获得加成
/// </summary>
public class SE_ClampBonuses : SkillExecuterBase
{
	protected GLP_GeneralHandler mGerneralHandler;
	public float mValue;

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
	{
		// A death of anything other than a SpriteUnit, or of a unit that is not an enemy, is
		// ignored.
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		if (spr == null || spr.mSpriteStamp.mBaseType != eEditorSpriteType.Enemy)
		{
			return;
		}
		if (_unitdead.mDieType == eUnitDieType.AllMidAtk || _unitdead.mDieType == eUnitDieType.HalfMidatk)
		{
			mGerneralHandler.GainBonuses(mValue);
			SkillTrigger();
		}
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mValue = (float)mSingleSkillTray.mConfig.value1;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mGerneralHandler = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mGerneralHandler = null;
	}
}
