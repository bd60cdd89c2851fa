/*
 * Shield query event plus a times-limited skill that answers it. Each query is marked as shielded
 * and uses one charge. The query that takes the count to zero ends the skill instead of firing the
 * trigger.
 */
using UnityEngine;

[EventClass]
public class Event_Skill_Shield
{
	//表示没有被监听到
	public bool mHasShield = false;
}
public class SE_Shield : SkillExecuterBase
{
	protected int mLeftAmout;
	public SE_Shield()
	{
	}

	/// <summary>
	/// `new` hides the base SkillTrigger, so only calls made through this type count charges. With
	/// value1 3, the first two queries trigger and the third calls Exit.
	/// </summary>
	protected new void SkillTrigger()
	{
		mLeftAmout--;
		if (mLeftAmout > 0)
		{
			base.SkillTrigger();
		}
		else
		{
			Exit();
		}
	}

	[EventMethod(GlobRegDef.EVE_SKill_Shield)]
	protected void GetShieldInfo(Event_Skill_Shield _hasShield)
	{
		// The flag is set before the charge is spent, so the final charge still shields its query.
		_hasShield.mHasShield = true;
		SkillTrigger();
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Times;
		mLeftAmout = (int)mSingleSkillTray.mConfig.value1;
	}

    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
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
		EventInterface.UnRegistEventListener(this);
    }
    public override void Update()
    {
		
    }
}
