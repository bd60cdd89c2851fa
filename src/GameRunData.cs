using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏运行时数据
/// </summary>
public class GameRunData
{

	public int mNowLoop = 1;

	public int mSunBadge;
	public int mCrystal;
	public int mAdvancedCrystal;
	public int mCrystalScore;//水晶分数(直接换金币)
	public float mBonuses;//加成(影响换取金币的系数)
	public int mSpcialReward;
	public int mRuneStone;
	
	public int mKillEmenyAmout;
	public int mCrystalBox;
	public int mChallengeAmout;
	public int mAntiqueAmout;
	
	/// <summary>
	/// 存货为飞行障碍物
	/// </summary>
	public int mFlyChallenge;
	
	/// <summary>
	/// 所有飞行障碍物总共得到的金币
	/// </summary>
	public int mFlyGlodCoin;
	
	/// <summary>
	/// 神光
	/// </summary>
	public int mClampEnemy;
	
	/// <summary>
	/// 击杀精英怪
	/// </summary>
	public int mKillEliteEnemy;
	
	/// <summary>
	/// 获得包裹
	/// </summary>
	public int mGetItem;
	
	/// <summary>
	/// 道具里获得的水晶
	/// </summary>
	public int mItemSpeedCrystal;
	
	/// <summary>
	/// 由道具击杀的怪
	/// </summary>
	public int mItemSpeedKill;
	
	/// <summary>
	/// 购买技能
	/// </summary>
	public int mBuySkills;
	
	/// <summary>
	/// 使用技能
	/// </summary>
	public int mUsedSkills;
	
	/// <summary>
	/// L2刺的碰撞数
	/// </summary>
	public int mL2Thorns;
	
	/// <summary>
	/// L1虫子的数量    -----------L1//////////////////
	/// </summary>
	public int mL1JumpBug;
	public int mL1SpinBug;
	public int mL1PlierBug;
	public int mL1FatBug;
	public int mL1Honeybee;
	
	/// <summary>
	/// L1花的计数
	/// </summary>
	public int mL1SoreheadFlower;
	public int mL1CrystalFlower;

	//L2---------------------L2//////////////////////
	
	/// <summary>
	/// L2飞虫的数量
	/// </summary>
	public int mL2TinyFly;
	public int mL2Firemoth;
	public int mL2SkullFly;
	public int mL2Nincada;
	public int mL2ThunderHead;
	
	/// <summary>
	/// L2花的计数
	/// </summary>
	public int mL2SmashFlower;
	public int mL2CactusFlower;
	public int mL2GrowTree;
	
	
	///L3----------------------L3///////////////////
	
	public int mL3JellyfishBoom;
	public int mL3JellyfishNormal;
	public int mL3JellyfishSlowDown;
	public int mL3Spider;
	public int mL3Dorado;
	public int mL3HugeMouth;
	
	/// <summary>
	/// L3花计功
	/// </summary>
	public int mL3BoomFlower;
	public int mL3EatLightFlower;
	public int mL3FrezeCrystalFlower;

	/// <summary>
	/// mBaseBounes must be set before Reset, which copies it into mBonuses. mMaxBounes caps both
	/// AddBonuses and RollBonuses.
	/// </summary>
	public float mBaseBounes;
	public float mAddBounes;
	public float mMaxBounes;

	/// <summary>
	/// 已经通过的关卡
	/// </summary>
	public List<LevelLogicData> mLevelCreateData = new List<LevelLogicData>();

	public GameRunData()
	{

	}


	/// <summary>
	/// 重置数据.
	/// </summary>
	public void Reset()
	{
		// Only score and bonus restart; the kill, crystal and per-type counters keep their values.
		mCrystalScore           = 0;
		mBonuses                = mBaseBounes;
	}


	/// <summary>
	/// Adds the crystal score.
	/// </summary>
	/// <param name="_addGlod">_add glod.</param>
	public void AddCrystalScore(int _addGlod)
	{
		mCrystalScore += _addGlod;
	}


	public void AddAntiqueAmout(int _amout)
	{
		mAntiqueAmout += _amout;
	}

	public void AddBonuses(float _add)
	{
		mBonuses += _add;

		if (mBonuses >= mMaxBounes)
			mBonuses = mMaxBounes;
	}

	public float RollBonuses()
	{
		mBonuses += mAddBounes;
		
		if (mBonuses >= mMaxBounes)
			mBonuses = mMaxBounes;

		// Returns the configured step even when the cap absorbed some or all of it.
		return mAddBounes;
	}

	public void AddmSunBadge(int _add)
	{
		mSunBadge += _add;
	}
	
	/// <summary>
	/// Appends without checking duplicates, so each passed level should be added once.
	/// </summary>
	public void AddThroughLevel(LevelLogicData _createdata)
	{
		mLevelCreateData.Add(_createdata);
	}	

}
