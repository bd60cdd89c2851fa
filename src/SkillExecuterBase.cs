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

	public void RoundReduce()
	{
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
