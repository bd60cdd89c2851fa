/*
 * Skill executor that replaces mChallengeAdditionRate in the shared mGameAddData with value1 for a
 * Round lifetime of runlevel, keeping the old rate so Destory can restore it.
 */
using UnityEngine;

/// <summary>
/// 挑战怪物奖励文物的概率提升
/// </summary>
public class SE_ChallengeBlood : SkillExecuterBase
{
	protected GLP_GeneralHandler mGerneralHandler;

	//一百分化概率
	protected float mAddValue;
	protected float mOrgValue;

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mAddValue = (float)mSingleSkillTray.mConfig.value1;
		mOrgValue = mGerneralHandler.mGameAddData.mChallengeAdditionRate;
		mGerneralHandler.mGameAddData.mChallengeAdditionRate = mAddValue;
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
		// The null checks let Destory run without a completed Initialize, and nulling the handler
		// afterwards makes a second call skip the restore.
		if (mGerneralHandler != null && mGerneralHandler.mGameAddData != null)
		{
			mGerneralHandler.mGameAddData.mChallengeAdditionRate = mOrgValue;
		}
		mGerneralHandler = null;
	}
}
