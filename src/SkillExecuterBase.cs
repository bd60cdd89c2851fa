/*
 * Skill executer base. It keeps the tray, the skill type and the life type, and gives subclasses
 * shared helpers. SkillTrigger and Exit broadcast events that carry this executer. RoundReduce
 * counts down Round-type skills and calls Exit when the count reaches zero, while Times-type
 * skills count their own charges. Initialize must run before subclass setup, which reads the
 * tray's config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SkillLiveType
{
	Round,
	Times,
};
/// <summary>
/// 技能实际执行体的基类
/// </summary>
public class SkillExecuterBase
{
    public eSkillConfig mSkillEnum;
    public SkillSingleTray mSingleSkillTray;
	/// 生存类型
	public SkillLiveType mLiveType;
	// 实际执行体，剩余执行的次数
	// _liveType == round表示以轮更新次数记录
	public int mLeftRound;
	public SkillExecuterBase()
	{
	}
	
    /// <summary>
    /// 这里触发技能
    /// </summary>
    protected void SkillTrigger()
    {
        Event_Skill_Trigger tEvent = new Event_Skill_Trigger();
        tEvent.mSkillExecuter = this;
        EventInterface.BroadCastEvent(tEvent);
    }

	//收取本段落中符合条件的水晶，返回是否收取了
	protected bool TakeCrystals(MHUnit _unit, Predicate<SpriteUnit> _match)
	{
		bool tTaken = false;
		List<SectionUnitTray> tTrayList = _unit.GetSectionUnitTrays();
		for (int i = 0; i < tTrayList.Count; i++)
		{
			List<SpriteUnit> tUnitList = tTrayList[i].mCrystalList;
			for (int j = 0; j < tUnitList.Count; j++)
			{
				SpriteUnit tUnit = tUnitList[j];
				// Units already dead are skipped. A taken crystal stays in the list but is marked
				// dead, so it is never counted twice.
				if (!tUnit.mIsDead && _match(tUnit))
				{
					tUnit.LifeInjured(eUnitDieType.Touch);
					// Each taken crystal also broadcasts a normal-score event with its stamp, as
					// if it had been collected.
					EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = tUnit.mSpriteStamp });
					tTaken = true;
				}
			}
		}
		return tTaken;
	}

	public void RoundReduce()
	{
		// Times-type skills ignore round counting entirely, so RoundReduce never ends them.
		if (mLiveType == SkillLiveType.Round)
		{
			mLeftRound--;
			if (mLeftRound <= 0)
			{
				Exit();
			}
		}
	}

	public virtual void Initialize(SkillSingleTray _SingleSkillTray)
	{
		mSingleSkillTray = _SingleSkillTray;
        mSkillEnum = mSingleSkillTray.GetGroupType();
	}
	
	public virtual void Start()
	{
		
	}
	
	public virtual void Exit()
	{
		//执行自身回收
		Event_Skill_SkillEnd tskillend = new Event_Skill_SkillEnd();
		tskillend.mSkillExecuter = this;
		EventInterface.BroadCastEvent(tskillend);
    }

    public virtual void Destory()
    {

    }
    public virtual void Update()
	{
		
	}
}
