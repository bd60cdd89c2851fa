using UnityEngine;

/// <summary>
/// 游戏成绩统计
/// </summary>
public class GameStatisticsData
{
	

	/// <summary>
	/// 游戏中的关卡编号
	/// </summary>
	public int mThroughLevel;

	public int mSunBadge; // 果实
	public int mMaxCrystalSocre;
	public int mCrystal;
	/// <summary>
	/// Stored as double here, while GameRunData keeps the bonus as float.
	/// </summary>
	public double mBonuses;
	public int mSpcialReward;
	
	public int mRuneStone;
	
	public int mKillEmenyAmout;
	public int mCrystalBox;
	public int mChallengeAmout;
	public int mAntiqueAmout;

	public int mClampEnemy; // 神光
	public int mKillEliteEnemy; // 击杀精英怪
	public int mGetItem; // 获得包裹
	
	public int mBuySkills; // 购买技能
	public int mUsedSkills; //使用技能
	
	public GameStatisticsData()
	{
	
	}
}
