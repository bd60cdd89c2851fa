/*
 * Skill executor that swaps mGameAddData.mCrystalBoxAdd on the shared game handler for the
 * config's value1 and puts the saved value back on Destory. Initialize fetches the handler first
 * because SetUpConfig reads it.
 */
using UnityEngine;

/// <summary>
/// 水晶箱子奖励数量增加
/// </summary>
public class SE_BoxBonuses : SkillExecuterBase
{
	protected GLP_GeneralHandler mGerneralHandler;

	//奖励倍数
	protected float mAddValue;
	protected float mOrgValue;

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mAddValue = (float)mSingleSkillTray.mConfig.value1;
		mOrgValue = mGerneralHandler.mGameAddData.mCrystalBoxAdd;
		// This assigns rather than adds: with 1 saved and value1 2, the field becomes 2.
		mGerneralHandler.mGameAddData.mCrystalBoxAdd = mAddValue;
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
			mGerneralHandler.mGameAddData.mCrystalBoxAdd = mOrgValue;
		}
		mGerneralHandler = null;
	}
}
