/*
 * When a dead sprite's stamp is an SStamp_Enemy of subtype CrystalBug, grants the skill-way
 * crystal amount scaled by mValue through the game's general handler and fires the skill trigger.
 * Initialize caches that handler and reads the multiplier and round life.
 */
using UnityEngine;

/// <summary>
/// 击杀水晶虫获得更多水晶
/// </summary>
public class SE_CrystalBug : SkillExecuterBase
{
	protected GLP_GeneralHandler mGerneralHandler;
	// 技能水晶的倍数
	public float mValue;

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
	{
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		SStamp_Enemy tEnemy = spr == null ? null : spr.mSpriteStamp as SStamp_Enemy;
		if (tEnemy != null && tEnemy.mSubType == EnemySubType.CrystalBug)
		{
			// The int cast truncates the product toward zero: a base of 10 gives 15 with mValue
			// 1.5 and 2 with mValue 0.25.
			mGerneralHandler.GainCrystal((int)(CountDatabase.GetCrystalByClassify(eRewardGetWay.Skill) * mValue));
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
