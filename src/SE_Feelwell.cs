/*
 * Round-limited skill that adds energy to the main player's pair data each time a unit whose stamp
 * type is Enemy dies. The amount is fixed once at setup, as the energy maximum times the
 * configured fraction. Initialize registers the listener and Destory removes it.
 */
using UnityEngine;

public class SE_Feelwell : SkillExecuterBase
{
	protected MHUnit mUnit;
	protected PairData mPairData;
    
    // 能量的目标值(比如0.2,就是20%)
    public float mTargetValue;
    // 能量的值
    public int mValue;
    
	public SE_Feelwell()
	{
	}

	[EventMethod(GlobRegDef.EVE_UnitDead)]
	protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
    {
		SpriteUnit spr = _unitdead.mDeadSpr as SpriteUnit;
		// A dead unit that is not a SpriteUnit is logged and grants nothing.
		if (spr == null)
        {
			Debug.LogError("单位死亡的类型不能转换");
			return;
		}
		SpriteStampBase stamp = spr.mSpriteStamp;
		if (stamp.mBaseType == eEditorSpriteType.Enemy)
        {
            mPairData.AddEnerger(mValue);
		}
    }

	protected void SetUpConfig()
    {
        mLiveType = SkillLiveType.Round;
        mLeftRound = mSingleSkillTray.mConfig.runlevel;
        mTargetValue = (float)mSingleSkillTray.mConfig.value1;
        mPairData = mUnit.mainPlayer.mPairData;
        // The cast truncates toward zero. With mEnergyMax 100 and value1 0.2, each kill gives 20.
        // With value1 0.005 it gives 0.
        mValue = (int)(mPairData.mEnergyMax * mTargetValue);
    }

	public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
		base.Initialize (_SingleSkillTray);
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        EventInterface.RegistEventListener(this);
        SetUpConfig();
	}
	
	public override void Start ()
    {
		base.Start ();
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}
	
	public override void Destory ()
    {
		base.Destory ();
        EventInterface.UnRegistEventListener(this);
    }
	public override void Update ()
	{

	}
}
