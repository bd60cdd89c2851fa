/*
 * Derives map placement requirements from a MissionTray. SetUp copies the config loop when it is
 * above 1, sets how many special levels a few condition ids need, marks maintype 0 as a main
 * mission and flags one condition as boss-only. The scene requirement is always -1 after SetUp.
 */
using UnityEngine;

public class MissionMapTray
{
	public int mSenceRequire;
	public int mLoopRequire;
	
	public int mNeedSpecialLevel;
	


	

	public bool mIsMainMission;
	public MissionTray mMissionData;
	public bool mBossScene;
	public int mGuideNumber;
	
	
	public MissionMapTray()
	{
		
	}

	public void SetUp(MissionTray _missTray)
	{
		mMissionData = _missTray;
		
		mSenceRequire  = -1;
		mLoopRequire   = -1;

		mNeedSpecialLevel = 0;
		
		//特殊条件的设置
		if (_missTray.mConfig.outLoop > 1)
		{
			mLoopRequire = _missTray.mConfig.outLoop;
			//在基础条件上多加一个Loop条件
		}
		
		if (_missTray.mCurrectCondition.id == 2000022)
		{
			//以一定的数量
			mNeedSpecialLevel = (int)_missTray.mConfig.value1;
		}
		else if (_missTray.mCurrectCondition.id == 2000027)
		{
			//以一定的数量
			mNeedSpecialLevel = 2;
		}
		else if(_missTray.mCurrectCondition.id == 2000026 || _missTray.mCurrectCondition.id == 2000028)
		{
			//固定只要有就行了
			mNeedSpecialLevel = 1;
		}
		
		if (mMissionData.mConfig.maintype == 0)
			mIsMainMission = true;
		else
			mIsMainMission = false;


		mBossScene = false;
		if (_missTray.mCurrectCondition.id == 2000023)
		{
			//必须是boss
			mBossScene = true;
		}
	}
}
