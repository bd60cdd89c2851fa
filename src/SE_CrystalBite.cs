/*
 * On every enemy death, collects the crystals within mRange of the main player's shown position.
 * The skill trigger fires only when TakeCrystals reports a take. Initialize caches the unit
 * handler and reads the range and round life before events are handled.
 */
using UnityEngine;

/// <summary>
/// 击杀敌人时收取眼前的水晶
/// </summary>
public class SE_CrystalBite : SkillExecuterBase
{
	protected MHUnit mUnit;
	// 范围
	public float mRange;

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
	{
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		if (spr == null || spr.mSpriteStamp.mBaseType != eEditorSpriteType.Enemy)
		{
			return;
		}
		Vector3 tPos = mUnit.mainPlayer.GetPlayerShowPos();
		// Vector2.Distance drops z, so depth is ignored: with mRange 3, a unit 2.5 units away in x
		// and y is taken.
		if (TakeCrystals(mUnit, _unit => Vector2.Distance(_unit.mRoot.transform.position, tPos) < mRange))
		{
			SkillTrigger();
		}
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mRange = (float)mSingleSkillTray.mConfig.value1;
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
