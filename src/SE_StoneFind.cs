/*
 * Round-limited skill that, when a normal rune box reward obstacle is collected, rolls a random
 * chance. On success it spawns a flying antique of random level at the collecting unit, in the
 * scene of the current section's create data. The chance comes from value1 and the level cap from
 * value2, with the cap clamped to 1 to 5.
 */
using UnityEngine;

public class SE_StoneFind : SkillExecuterBase
{
	protected MHMap mMap;
	protected GLP_GeneralHandler mGerneralHandler;
	//一百分化
	protected float mRateValue;
	protected int mLevelValue;
    protected float Accumulated;

    public SE_StoneFind()
    {
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mRateValue = (float)mSingleSkillTray.mConfig.value1;
        mLevelValue = (int)mSingleSkillTray.mConfig.value2;
		// Clamping means a zero or negative value2 still yields level 1, and anything above 5
		// yields 5.
		if (mLevelValue < 1)
		{
			mLevelValue = 1;
		}
		if (mLevelValue > 5)
		{
			mLevelValue = 5;
		}
	}

	[EventMethod(GlobRegDef.SCGEVE_GetRewardObstacle)]
	protected void GetRewardObstacle(Event_Game_GetRewardObstacle _GetObstacle)
	{
		SStamp_RewardObstacle tOb = _GetObstacle.mGetType as SStamp_RewardObstacle;
		// Obstacles that are not reward obstacles, and other subtypes below, are ignored without a
		// roll.
		if(tOb == null)
		{
			return;
		}
		RewardObstacleSubType tSubType = tOb.mSubType;
		if(tSubType == RewardObstacleSubType.RuneBox_Normal)
		{
			// Random.Range with float bounds includes both ends. A rate of 0.3 succeeds on roughly
			// three rolls in ten, 0 never succeeds, and a rate above 1 always does.
			float tRandom = Random.Range(0, 1f);
			if(tRandom < mRateValue)
			{
				// The int overload excludes its upper bound, so the +1 makes mLevelValue itself
				// possible. A cap of 2 gives 1 or 2.
				int tIndex = Random.Range(1, mLevelValue + 1);
				int tSceneIndex = mMap.SecrtionMgr.mCurrectCreateData.mSceneIndex;
				MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
				global.mFlyItemSystem.CreateSingleAntique(tIndex, tSceneIndex, _GetObstacle.mUnit.mRoot.transform.position, 0, true);
			}
		}
	}

    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
		mMap = ToolInterface.GetMoudleHandler<MHMap>();
		MHGame mGame = ToolInterface.GetMoudleHandler<MHGame>();
		mGerneralHandler = mGame.mGLP_General;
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
		mMap = null;
		mGerneralHandler = null;
    }
    public override void Update()
    {
        
    }
}
