/*
 * Round-limited skill that overwrites the game's rune stone addition with its configured value for
 * as long as it lives. It saves the previous value and puts it back in Destory.
 */
using UnityEngine;

public class SE_StoneBonuses : SkillExecuterBase
{
	protected MHMap mMap;
	protected GLP_GeneralHandler mGerneralHandler;

	//一百分化加成率
	protected float mAddValue;
	protected float mOrgValue;

	public SE_StoneBonuses()
	{
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mAddValue = (float)mSingleSkillTray.mConfig.value1;
		// The old value is saved before it is overwritten. The configured value replaces the old
		// one rather than adding to it.
		mOrgValue = mGerneralHandler.mGameAddData.mRuneStoneAddition;
		mGerneralHandler.mGameAddData.mRuneStoneAddition = mAddValue;
	}

    public override void Initialize(SkillSingleTray _SingleSkillTray)
    {
        base.Initialize(_SingleSkillTray);
		mMap = ToolInterface.GetMoudleHandler<MHMap>();
		MHGame mGame = ToolInterface.GetMoudleHandler<MHGame>();
		mGerneralHandler = mGame.mGLP_General;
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
		// The value is restored in Destory, not Exit. If the handler or its data is already gone,
		// nothing is written back.
		if (mGerneralHandler != null && mGerneralHandler.mGameAddData != null)
		{
			mGerneralHandler.mGameAddData.mRuneStoneAddition = mOrgValue;
		}
		mMap = null;
		mGerneralHandler = null;
    }
    public override void Update()
    {
		
    }
}
