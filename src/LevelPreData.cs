using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏开始前，难度设置，初始生命，等参数
/// </summary>
public class LevelPreData
{
	public eGuideType mGuideMode;


	public int mNewGuideIndex;

	public float mLimitRadius;

	/// <summary>
	/// 游戏开始前选择的难度等级
	/// </summary>
	public int mSeletDifficult;

	/// <summary>
	/// 进入游戏，看到的最新的关卡
	/// </summary>
	public int mNewestLevel;

	/// <summary>
	/// 关卡开局加成的HP值
	/// </summary>
	public int mADDHp;

	/// <summary>
	/// 关卡开局加成的MP值
	/// </summary>
	public float mADDMp;

	/// <summary>
	/// 随机赠送的技能个数
	/// </summary>
	public int mRandomSkill;

	/// <summary>
	/// 基础加成(在库存的基础上计算)
	/// </summary>
	public float mBaseBonuses;

	/// <summary>
	/// 复活次数
	/// </summary>
	public int mRevives;


	/// <summary>
	/// 任务列表-重要数据3
	/// </summary>
	public List<MissionTray> mMissions = new List<MissionTray>();

	/// <summary>
	/// 本轮游戏开局英雄背上的日月精华-重要数据2
	/// </summary>
	public List<AntiqueData> mAntiqueList = new List<AntiqueData>();

	/// <summary>
	/// 退出场景继续本轮游戏所需要的数据保存-重要数据1
	/// </summary>
	public GameRunData mReturnData;

	public int mIsReviveReturn;

	public LevelPreData()
	{
	
	}


	/// <summary>
	/// 重置.
	/// </summary>
	public void Reset()
	{
		// The full reset also clears difficulty, missions, antiques, guide mode and radius, and
		// sets the newest level back to 1.
		mSeletDifficult      = 0;
		mNewestLevel         = 1;
		mADDHp               = 0;
		mADDMp               = 0;
		mRandomSkill         = 0;
		mBaseBonuses         = 0;
		mRevives             = 0;

		mLimitRadius         = 750f;

		mMissions            .Clear();
		mAntiqueList         .Clear();

		mReturnData 		 = null;

		mGuideMode = eGuideType.None;

		mIsReviveReturn = 0;
	}


	/// <summary>
	/// Between rounds only the per-round boosts and return data are cleared. Difficulty, newest
	/// level, missions, antique list, guide mode and radius carry over.
	/// </summary>
	public void ResetGameStart()
	{
		//N轮游戏开始需要的数据
		mADDHp               = 0;
		mADDMp               = 0;
		mRandomSkill         = 0;
		mReturnData 		 = null;
		mBaseBonuses		 = 0;
		mRevives             = 0;

		mIsReviveReturn      = 0;
	}

}
