/*
 * Skill executor that sets mChallengeAddScore in the shared mGameAddData to value1 while active
 * and writes the saved original back in Destory, after base.Destory runs.
 */
using UnityEngine;

/// <summary>
/// 挑战怪物奖励水晶数量增加
/// </summary>
public class SE_ChallengeBonuses : SkillExecuterBase
{
	protected GLP_GeneralHandler mGerneralHandler;

	//水晶倍数
	protected float mAddValue;
	protected float mOrgValue;

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mAddValue = (float)mSingleSkillTray.mConfig.value1;
		// The original is read before it is overwritten: with 1 saved and value1 1.5, the field
		// becomes 1.5 and Destory returns it to 1.
		mOrgValue = mGerneralHandler.mGameAddData.mChallengeAddScore;
		mGerneralHandler.mGameAddData.mChallengeAddScore = mAddValue;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mGerneralHandler = ToolInterface.GetMoudleHandler<MHGame>().mGLP_General;
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		if (mGerneralHandler != null && mGerneralHandler.mGameAddData != null)
		{
			mGerneralHandler.mGameAddData.mChallengeAddScore = mOrgValue;
		}
		mGerneralHandler = null;
	}
}
