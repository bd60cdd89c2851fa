using UnityEngine;
using System.Collections.Generic;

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
		bool tNeedTrigger = false;
		Vector3 tPos = mUnit.mainPlayer.GetPlayerShowPos();
		List<SectionUnitTray> tTrayList = mUnit.GetSectionUnitTrays();
		for (int i = 0; i < tTrayList.Count; i++)
		{
			List<SpriteUnit> tUnitList = tTrayList[i].mCrystalList;
			for (int j = 0; j < tUnitList.Count; j++)
			{
				SpriteUnit tUnit = tUnitList[j];
				if (!tUnit.mIsDead && Vector2.Distance(tUnit.mRoot.transform.position, tPos) < mRange)
				{
					tUnit.LifeInjured(eUnitDieType.Touch);
					EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = tUnit.mSpriteStamp });
					tNeedTrigger = true;
				}
			}
		}
		if (tNeedTrigger)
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
