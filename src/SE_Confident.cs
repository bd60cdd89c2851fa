/*
 * When a challenge ends with ResultState 1, adds the configured value to the main player's pair
 * health and fires the skill trigger. Initialize caches that pair data, registers for events and
 * sets a round-based life from runlevel; Destory unregisters.
 */
using UnityEngine;

/// <summary>
/// 挑战成功后恢复母体血量
/// </summary>
public class SE_Confident : SkillExecuterBase
{
	protected PairData mPairData;
	public int mValue;

	[EventMethod(GlobRegDef.SCGEVE_ChallengeEnd)]
	protected void ChallengeEnd(Event_Game_ChallengeEnd _challenge)
	{
		if (_challenge.mChallenge.ResultState == 1)
		{
			mPairData.HpChange(mValue);
			SkillTrigger();
		}
	}

	protected void SetUpConfig()
	{
		mLiveType = SkillLiveType.Round;
		mLeftRound = mSingleSkillTray.mConfig.runlevel;
		mValue = (int)mSingleSkillTray.mConfig.value1;
	}

	public override void Initialize(SkillSingleTray _SingleSkillTray)
	{
		base.Initialize(_SingleSkillTray);
		mPairData = ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer.mPairData;
		EventInterface.RegistEventListener(this);
		SetUpConfig();
	}

	public override void Destory()
	{
		base.Destory();
		EventInterface.UnRegistEventListener(this);
		mPairData = null;
	}
}
