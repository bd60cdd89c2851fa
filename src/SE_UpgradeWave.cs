/*
 * Times-limited skill that, on each hit-jump-start event, plays a wave effect scaled to its range.
 * It upgrades every living normal reward crystal within that range, across all section trays, into
 * an advanced crystal. A wave that upgrades at least one crystal uses one charge and fires the
 * skill trigger, and the skill exits when charges reach zero. A wave that upgrades nothing costs
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 提升之波
/// </summary>
public class SE_UpgradeWave : SkillExecuterBase
{
	public MHGlobalData mGlobalData;
	public MHUnit mUnit;
	//提升
	public MapToUnitFactory mMapToUnit;

	protected int mSingleState;
	protected int mLeftTime;
	// 范围            
	public float mRange;
	public SE_UpgradeWave()
	{
	}

	[EventMethod(GlobRegDef.PAIREVE_HitJumpStar)]
	protected void HitJumpStart(Event_PairState_HitJumpStart _hitStart)
	{
		StartShootWave(_hitStart.mHitPos);
	}
	protected void StartShootWave(Vector3 _pos)
	{
		// Every tray is scanned, so a single wave can upgrade crystals in several sections at
		// once.
		List<SectionUnitTray> tTrayList = mUnit.GetSectionUnitTrays();
		bool tNeedTrigger = false;
		PlayEffect(_pos);
		for (int i = 0; i < tTrayList.Count; i++)
		{
			if (UpdateSection(tTrayList[i], _pos))
			{
				tNeedTrigger = true;
			}
		}
		//这里为了方便点
		if (tNeedTrigger == true)
		{
			// Only one charge is used per wave, however many crystals it upgraded.
			mLeftTime--;
			SkillTrigger();
			if (mLeftTime <= 0)
			{
				Exit();
			}
		}
	}
	protected void PlayEffect(Vector3 _pos)
	{
		GameObject tEff = mGlobalData.mEftFactory.PlayEffect(_pos, eEffectType.Pair_Skill_UpWave);
		// The effect asset's radius is 250, so a range of 500 scales it by 2 and a range of 125 by
		// 0.5.
		float tscale = mRange / 250;//特效是半径250的
		tEff.transform.localScale = new Vector3(tscale, tscale, tscale);
	}
	
	protected bool UpdateSection(SectionUnitTray _Section, Vector3 _pos)
	{
		List<SpriteUnit> tUnitList = _Section.mCrystalList;
		List<SpriteUnit> tTempList = new List<SpriteUnit>();
		for (int i = 0; i < tUnitList.Count; i++)
		{
			SpriteUnit tUnit = tUnitList[i];
			if (tUnit.mIsDead == true)
			{
				continue;
			}
			// Crystals whose stamp is not a reward stamp, or whose subtype is not Normal, are left
			// alone, so advanced crystals are never upgraded again.
			SStamp_Reward tReward = tUnit.mSpriteStamp as SStamp_Reward;
			if(tReward == null)
			{
				continue;
			}
			if (tReward.mSubType == RewardCrystalSubType.Normal)
			{
				Vector3 tOther = tUnit.mRoot.transform.position;
				// Vector2.Distance on Vector3 values drops z, so the range is measured in the x-y
				// plane only.
				float tDis = Vector2.Distance(tOther, _pos);
				if (tDis < mRange)
				{
					tTempList.Add(tUnit);
					// The crystal is removed from the tray list during the loop. The decrement
					// keeps the next element, which shifts into this index, from being skipped.
					tUnitList.RemoveAt(i);
					i--;
				}
			}
		}
		// Replacement happens after the scan finishes, so new crystals cannot be picked up by the
		// same wave's scan.
		for (int i = 0; i < tTempList.Count; i++)
		{
			SpriteUnit tTemp = tTempList[i];
			SpriteUnit tNew = mMapToUnit.CreateCommonObjectsForUnit(tTemp, eCommonObjs.AdvancedCrystal, tTemp.mRoot.transform.position, false);
			//让原来的处于不可见区域消失
			Vector3 tOrgPos = tTemp.mRoot.transform.position;
			// The old crystal is moved 5000 units up before it is killed, so it disappears out of
			// view while its replacement shows in its place.
			tOrgPos.y += 5000;
			tTemp.mRoot.transform.position = tOrgPos;
			tTemp.LifeInjured(eUnitDieType.Touch);
			//激活新创建的
			tNew.mIsFirstShow = true;
			tNew.mRoot.SetActive(true);
		}
		if (tTempList.Count > 0)
		{
			return true;
		}
		return false;
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Times;
		mLeftTime = (int)mSingleSkillTray.mConfig.value1;
		mRange = (float)mSingleSkillTray.mConfig.value2;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		MHMap mapmodele = ToolInterface.GetMoudleHandler<MHMap>();
		mMapToUnit = mapmodele.SecrtionMgr.UnitFactory;
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Exit()
	{
		base.Exit();
	}
	
	public override void Destory()
	{
		base.Destory();
		mUnit = null;
		mMapToUnit = null;
        EventInterface.UnRegistEventListener(this);
    }
	
	public override void Update()
	{
		
	}
}
