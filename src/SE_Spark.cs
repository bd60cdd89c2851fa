/*
 * Round-limited skill that, on each hit-jump-start event, adds energy to the main player's pair
 * data and plays an energy effect at the hit position.
 */
using UnityEngine;

/// <summary>
/// 火花四溅
/// </summary>
public class SE_Spark : SkillExecuterBase
{
	protected MHUnit mUnit;
	protected PairData mPairData;
    public float mValue;
    
	public SE_Spark()
	{
	}

	[EventMethod(GlobRegDef.PAIREVE_HitJumpStar)]
	protected void HitJumpStart(Event_PairState_HitJumpStart _hitStart)
	{
        // This relies on mPairData set during setup, so events only make sense between Initialize
        // and Destory, which clears it.
        mPairData.AddEnerger(mValue);
		MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        global.mEftFactory.PlayEffect(_hitStart.mHitPos, eEffectType.Pair_Skill_JumpGeyEnergy);
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
        mPairData = mUnit.mainPlayer.mPairData;
        double tEnergy = mSingleSkillTray.mConfig.value1;
		// value1 is scaled by 100 and kept as a float, not truncated. For example, 0.05 gives 5
		// energy per event and 0.004 gives 0.4.
		mValue = (float)tEnergy * 100;
	}

    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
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

        mUnit = null;
        mPairData = null;
    }
    public override void Update()
    {

    }
}
