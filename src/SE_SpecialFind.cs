/*
 * Round-limited skill that turns special-score events into antique drops by adding a fixed
 * fraction per event. When the running sum reaches 1, it resets and picks a random antique level
 * from 1 to the configured cap. It then spawns a flying antique in the current scene at the
 * scoring unit's root, or at its trigger collider child when there is one, and fires the skill
 * trigger.
 */
using UnityEngine;

public class SE_SpecialFind : SkillExecuterBase
{
    protected MHGame mGame;
    protected MHMap mMap;
	protected GLP_GeneralHandler mGeneral;
	// 一百分比机会查到古董
	public float mTargetValue;
	protected float mAccumulate;
	protected int mLevelValue;
	public SE_SpecialFind()
    {
	}
    [EventMethod(GlobRegDef.SCGEVE_GetSpecialScore)]
    protected void GetSpecialScore(Event_Game_GetSpecialScore _Getscore) 
	{
		// Any excess above 1 is thrown away by the reset. With 0.25 the fourth event drops. With
		// 0.3 the sums are 0.6, 0.9 and 1.2, so it also drops on the fourth. A value of 1 or more
		// drops on every event.
		mAccumulate += mTargetValue;
		if (mAccumulate >= 1)
		{
			mAccumulate = 0;
			int tLevel = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
			// Random.Range with int bounds excludes the maximum, so the +1 makes the cap
			// reachable. A cap of 3 gives 1, 2 or 3.
			int tIndex = Random.Range(1, mLevelValue + 1);
			int tSceneIndex = mGeneral.GetCurrectSceneIndex();
			MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
			Vector3 pos = _Getscore.mStampbase.mOwner.mRoot.transform.position;
			TriggerColliderStamp tCollide = ToolsEx.FindScriptInChild<TriggerColliderStamp>(_Getscore.mStampbase.mOwner.mRoot);  
			if(tCollide != null)
			{
				pos = tCollide.gameObject.transform.position;
			}
            global.mFlyItemSystem.CreateSingleAntique(tIndex, tSceneIndex, pos, 0, true);
            SkillTrigger();
		}
	}
    protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mTargetValue = (float)mSingleSkillTray.mConfig.value1;
		mAccumulate = 0;
        mLevelValue = (int)mSingleSkillTray.mConfig.value2;
		// The level cap is clamped into the range 1 to 5, so a missing or zero value2 gives 1.
		if(mLevelValue < 1)
		{
			mLevelValue = 1;
		}
		if(mLevelValue > 5)
		{
			mLevelValue = 5;
		}
	}
    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mGeneral = mGame.mGLP_General;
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
        mGame = null;
        mMap = null;
        mGeneral = null;
    }
    public override void Update()
    {
        
    }
}
