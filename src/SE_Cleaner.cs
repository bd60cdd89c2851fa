/*
 * When a health-change event reports a drop, kills every live bullet in the unit handler's section
 * trays and in the map's common tray. It then spends one use and calls Exit once no uses are left.
 * Initialize caches both handlers, registers for events and reads the use count; Destory
 * unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 受伤时清除场上的子弹
/// </summary>
public class SE_Cleaner : SkillExecuterBase
{
	protected MHUnit mUnit;
	protected MHMap mMap;
	protected int mLeftAmout;

	[EventMethod(GlobRegDef.EVE_HpChange)]
	protected void HpChange(Event_State_HpChange _hpChange)
	{
		// Healing or a zero change returns early, so only damage spends a use.
		if (_hpChange.mHpChange >= 0)
		{
			return;
		}
		// Copying lets the common tray be appended without changing the collection the handler
		// returned.
		List<SectionUnitTray> tTrayList = new List<SectionUnitTray>(mUnit.GetSectionUnitTrays());
		tTrayList.Add(mMap.SecrtionMgr.mCommonSectionTray.mSectionUnitMgr);
		for (int i = 0; i < tTrayList.Count; i++)
		{
			// Looping over a ToArray snapshot stays valid even if LifeInjured changes mSpriteList.
			SpriteUnit[] tUnits = tTrayList[i].mSpriteList.ToArray();
			for (int j = 0; j < tUnits.Length; j++)
			{
				if (!tUnits[j].mIsDead && tUnits[j].mSpriteStamp.mBaseType == eEditorSpriteType.Bullet)
				{
					tUnits[j].LifeInjured(eUnitDieType.Touch);
				}
			}
		}
		mLeftAmout--;
		SkillTrigger();
		// With value1 = 3, the third hit brings the count to 0 and exits; a configured 0 or less
		// exits after the first hit.
		if (mLeftAmout <= 0)
		{
			Exit();
		}
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Times;
		mLeftAmout = (int)mSingleSkillTray.mConfig.value1;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mMap = ToolInterface.GetMoudleHandler<MHMap>();
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mUnit = null;
		mMap = null;
	}
}
