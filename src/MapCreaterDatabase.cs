using UnityEngine;
using System.Collections.Generic;

public class LevelLogicData
{

	public int mIndex;
	public int mLoop;
	public int mDifficulty;
	public int mSceneIndex;

	/// <summary>
	/// 是否是LOOP结尾关
	/// </summary>
	public bool mIsLoopEndLevel;

	public eLevelSectionType mLevelSectionType;
	public MissionMapTray mMissionMap;
	public int mGuideNumber;

	/// <summary>
	/// This stays null until assigned, while mLevelResName starts empty.
	/// </summary>
	public LevelStatisticsDatas mStatisticsData;

	public List<string> mLevelResName = new List<string>();
}




public class LevelStatisticsDatas
{
	/// <summary>
	/// 本关获得的水晶评分
	/// </summary>
	public int mCrystalScore;

	/// <summary>
	/// 本关段落数
	/// </summary>
	public int mSectionNumber;

	/// <summary>
	/// 本关评分
	/// </summary>
	public int mLevelScore;

	/// <summary>
	/// 本关承受的伤害
	/// </summary>
	public int mTakeDamage;

	/// <summary>
	/// 本关获得的水晶个数
	/// </summary>
	public int mTakeCrystal;

	
	/// <summary>
	/// 本关获得的障碍物的水晶
	/// </summary>
	public int mTakeObstacle;

	/// <summary>
	/// 本关获得的水晶箱的水晶
	/// </summary>
	public int mTakeCrystalBox;

	/// <summary>
	/// 本关获得的特殊奖励的水晶
	/// </summary>
	public int mTakeSpecialReward;

	/// <summary>
	/// 击杀怪物获得的水晶
	/// </summary>
	public int mTakeEnemy;

	/// <summary>
	/// 拆解挑战获得的水晶
	/// </summary>
	public int mTakeChallenge;

	/// <summary>
	/// 受到BOSS的攻击伤害总数为
	/// </summary>
	public int mTakeBossAtk;

	/// <summary>
	/// 本关水晶产出系数--水晶个数
	/// </summary>
	public int mTotal_Crystal;
	/// <summary>
	/// These totals pair with the mTake fields above: the total is what the level offered, the take
	/// is what was collected.
	/// </summary>
	public int mTotal_Obstacle;
	public int mTotal_CrystalBox;
	public int mTotal_SpecialReward;
	public int mTotal_Enemy;
	public int mTotal_Challenge;

	/// <summary>
	/// 关卡评分中的BOSS受击
	/// </summary>
	public int mTotal_TakeBossAtk;
}
