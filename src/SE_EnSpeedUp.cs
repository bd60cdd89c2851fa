/*
 * Raises the main player's energy recovery speed once, in SetUpConfig, for a round-based life.
 * Destory writes the saved original back. mPairData must be set before SetUpConfig runs.
 */
using UnityEngine;

/// <summary>
/// 收取速度:能量恢复加快
/// </summary>
public class SE_EnSpeedUp : SkillExecuterBase
{
	protected PairData mPairData;
	protected float mOrgValue;

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mOrgValue = mPairData.mRecoverSpeed;
		// value1 is a fraction added on top: 0.5 turns a speed of 2 into 3.
		mPairData.mRecoverSpeed = mOrgValue * (1 + (float)mSingleSkillTray.mConfig.value1);
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mPairData = ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer.mPairData;
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		if (mPairData != null)
		{
			mPairData.mRecoverSpeed = mOrgValue;
		}
		mPairData = null;
	}
}
