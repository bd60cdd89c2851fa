/*
 * Static tables and random rolls that turn a difficulty value or an item level into reward
 * figures. They cover the tier rolled for a difficulty, mission odds, section and level counts,
 * level time, antique drop and badge rolls, crystal amounts per reward source, and the split of
 * coins into antique counts. Most methods are plain switch lookups, but GetGeneralLevelByDiff,
 * Get_SunBadges_FromAntique and GetCrystalByClassify draw from UnityEngine.Random, so repeat calls
 * differ. Get_SunBadges_FromAntique calls Get_Antique_BaseRate, which reads mMoreAntiqueLevel from
 * the global MHGlobalData handler, so that handler must already be registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public static class CountDatabase
{

	/*
	 * Level数值开始 - 见楼层数值表
	 * */


	public const float mAntiqueL1Rate    = 0.07f;
	/// <summary>
	/// Base drop chances for antique levels 1 to 3 in Get_Antique_BaseRate. The L2 and L3 values
	/// are also reused as weights in GetGeneralLevelByDiff and as factors in the crystal and coin
	/// tables, so changing one shifts those results as well.
	/// </summary>
	public const float mAntiqueL2Rate    = 0.100f;
	public const float mAntiqueL3Rate    = 0.20f;


	
	/// <summary>
	/// Rolls tier 1, 2 or 3 for a difficulty of 0 to 10, using the weights in the switch. A
	/// difficulty outside the switch keeps the defaults 1/0/0 and yields tier 1.
	/// </summary>
	public static int GetGeneralLevelByDiff(int _dif)
	{
		float _tmpAty1Rate = 1;
		float _tmpAty2Rate = 0;
		float _tmpAty3Rate = 0;
		
		switch(_dif)
		{
		case 0:
			_tmpAty1Rate = 1;
			_tmpAty2Rate = 0;
			_tmpAty3Rate = 0;
			break;
		case 1:
			_tmpAty1Rate = 0.95f;
			_tmpAty2Rate = 0.05f;
			_tmpAty3Rate = 0;
			break;
		case 2:
			_tmpAty1Rate = 0.90f;
			_tmpAty2Rate = mAntiqueL2Rate;
			_tmpAty3Rate = 0;
			break;
		case 3:
			_tmpAty1Rate = 0.85f;
			_tmpAty2Rate = 0.15f;
			_tmpAty3Rate = 0;
			break;
		case 4:
			_tmpAty1Rate = 0.80f;
			_tmpAty2Rate = mAntiqueL3Rate;
			_tmpAty3Rate = 0;
			break;
		case 5:
			_tmpAty1Rate = mAntiqueL3Rate;
			_tmpAty2Rate = 0.80f;
			_tmpAty3Rate = 0;
			break;
		case 6:
			_tmpAty1Rate = 0;
			_tmpAty2Rate = 0.90f;
			_tmpAty3Rate = mAntiqueL2Rate;
			break;
		case 7:
			_tmpAty1Rate = 0;
			_tmpAty2Rate = 0.80f;
			_tmpAty3Rate = mAntiqueL3Rate;
			break;
		case 8:
			_tmpAty1Rate = 0;
			_tmpAty2Rate = 0.70f;
			_tmpAty3Rate = 0.30f;
			break;	
		case 9:
			_tmpAty1Rate = 0;
			_tmpAty2Rate = 0.60f;
			_tmpAty3Rate = 0.40f;
			break;
		case 10:
			_tmpAty1Rate = 0;
			_tmpAty2Rate = 0.50f;
			_tmpAty3Rate = 0.50f;
			break;
		}
		// The tier-3 weight is reset to zero for every difficulty, so the roll only chooses
		// between tiers 1 and 2. For example, difficulty 8 leaves weights 0 and 0.70.
		_tmpAty3Rate = 0;
		float _tmpTotal = _tmpAty1Rate + _tmpAty2Rate + _tmpAty3Rate;
		// The float overload of Random.Range includes both ends. For difficulty 5 (weights 0.2 and
		// 0.8), a roll of 0.15 gives 1 and a roll of 0.5 gives 2. A roll exactly equal to the
		// total matches no branch and returns 0.
		float _rollValue = UnityEngine.Random.Range(0,_tmpTotal);
		
		if (_rollValue < _tmpAty1Rate)
			return 1;
		else if ( _rollValue < (_tmpAty2Rate + _tmpAty1Rate) )
			return 2;
		else if ( _rollValue < (_tmpAty2Rate + _tmpAty1Rate + _tmpAty3Rate) )
			return 3;
		else return 0;
	}
	








	/// <summary>
	/// Returns the value paired with the first threshold, in list order, that is at or above
	/// _chooseDif; with ascending thresholds this is the smallest tier that covers it. For
	/// thresholds [2,5,8] and values [1.0,1.5,2.0], a choice of 4 gives 1.5, and 9 matches nothing,
	/// so it falls back to the first value, 1.0. Lists of different lengths, or empty lists, give
	/// 0.
	/// </summary>
	public static float GetDiffectInteger(List<int> _difList , List<float> _valueList , int _chooseDif)
	{
		if (_difList.Count != _valueList.Count)
			return 0;

		for (int i = 0 ; i < _difList.Count ; i++)
		{
			if (_chooseDif <=  _difList[i])
				return _valueList[i];
		}

		if (_valueList.Count > 0)
			return _valueList[0];
		else return 0;
	}

	/// <summary>
	/// 任务的挑选,参照难度
	/// </summary>
	/// <returns>The diffcult_ probability for mission.</returns>
	/// <param name="_Diffcult">_ diffcult.</param>
	public static float Get_Diffcult_ProbabilityForMission(int _Diffcult)
	{
		// Difficulties pair up, and the chance drops in steps from 0.75 to 0.5. Zero, negative
		// values and values above 10 give 0.
		switch(_Diffcult)
		{
		case 1://1:固定任务
		case 2:
			return 0.75f;//1-2:75%
			
		case 3://3:固定任务
		case 4:
			return 0.65f;//3-4:65%
			
		case 5://5:固定任务
		case 6:
			return 0.6f;//5-6:60%
			
		case 7://7:固定任务
		case 8:
			return 0.55f;//7-8:55%
			
		case 9://9:固定任务
		case 10:
			return 0.5f;//9-10:50%
			
		default:
			return 0;
		}
	}




	/// <summary>
	/// 获取该LEVEL的段落数
	/// </summary>
	/// <returns>The level section number2.</returns>
	/// <param name="_Diffcult">_ diffcult.</param>
	public static int Get_Level_SectionNumber(int _Diffcult)
	{
		// Difficulty 0 to 4 (and anything below 0) gives 2 sections, 5 to 8 gives 3, and 9 or more
		// gives 4. GameChangeData.GetDifFactory turns these counts into its difficulty factor.
		int _tmpCount = 2;
		if (_Diffcult <= 4)
			_tmpCount = 2;
		else if(_Diffcult <= 8)
			_tmpCount = 3;
		else
			_tmpCount = 4;

		return _tmpCount;
	}



	/// <summary>
	/// Get_s the level_ level time.
	/// </summary>
	/// <returns>The level_ level time.</returns>
	/// <param name="_Diffcult">_ diffcult.</param>
	public static float Get_Level_LevelTime(int _Diffcult , int _loops)
	{
		// Time is 50, plus 4 per difficulty point, plus 10 per loop after the first. Difficulty 5
		// on loop 2 gives 50 + 20 + 10 = 80, and loop 0 takes 10 off.
		float _levelTime = 50.0f;
		_levelTime += 40.0f * (_Diffcult/10.0f);
		_levelTime += ((_loops-1)*10);
		return _levelTime;
	}



	/// <summary>
	/// 根据场景ID和难度，返回关卡个数
	/// </summary>
	/// <returns>The level_ level amount.</returns>
	/// <param name="_StartSecen">_ start secen.</param>
	/// <param name="_StartDiff">_ start diff.</param>
	public static int Get_Level_LevelAmount(int _StartSecen , int _StartDiff , int _loops)
	{
		//默认3关
		int _tmpCount = 3;
		
		// _StartSecen and _loops are not read. Difficulty up to 4 gives 3, 5 to 8 gives 4, and
		// above 8 keeps the default 3.
		if (_StartDiff <= 4)
			_tmpCount = 3;
		else if(_StartDiff <= 8)
			_tmpCount = 4;


		return _tmpCount;
	}




	/// <summary>
	/// Get_s the antique_ supple rate.
	/// 根据日月精华等级（目前是难度）来增强概率,(2014.11.8日,换了方式:固定日月精华道具)
	/// 并不是独立的增强概率,而是做为基础概率的一种加成
	/// </summary>
	/// <returns>The antique_ supple rate.</returns>
	/// <param name="_diff">_diff.</param>
	/// <param name="_level">_level.</param>
	public static float Get_Antique_SuppleRate(int _diff , int _level)
	{
		// The supplement is a per-level base plus a per-difficulty step. Level 3 at difficulty 5
		// gives 0.06 + 5 × 0.008 = 0.10. Level 5 and unknown levels give 0.
		float _SuppleRate = 0;
		
		switch(_level)
		{
		case 1:
			_SuppleRate = 0.020f;
			_SuppleRate += _diff * 0.004f;
			break;
		case 2:
			_SuppleRate = 0.040f;
			_SuppleRate += _diff * 0.006f;
			break;
		case 3:
			_SuppleRate = 0.060f;
			_SuppleRate += _diff * 0.008f;
			break;
		case 4:
			_SuppleRate = 0.08f;
			_SuppleRate += _diff * 0.010f;
			break;
		case 5:
			_SuppleRate = 0;
			break;
		}
		
		return _SuppleRate;
	}

	/// <summary>
	/// Get_s the splay badges_ from antique.
	/// </summary>
	/// <returns>The splay badges_ from antique.</returns>
	/// <param name="_level">_level.</param>
	/// <param name="_suppleRate">_supple rate.</param>
	/// <param name="_diff"> 难度,增加L4的产出几率</param>
	public static int Get_SunBadges_FromAntique(int _level , float _suppleRate , int _diff)
	{
		// The drop succeeds when base rate plus supplement reaches a roll in [0, 1.0001]. A
		// combined rate of exactly 1.0 can still miss when the roll lands in the sliver above 1.0.
		float _tmpAntiqueRate = Get_Antique_BaseRate(_level);
		float _tmpRate = _tmpAntiqueRate + _suppleRate;
		float _rollValue = UnityEngine.Random.Range(0.0f,1.0001f);
		if (_tmpRate >= _rollValue)
		{
			// Any successful level of 3 or below, including 0 or negative levels that happened to
			// pass, yields a single badge.
			if (_level <= 3)
			{
				return 1;
			}
			else if (_level == 4)
			{
				// Level 4 gives 2 to 3 badges below difficulty 4, 2 to 4 at difficulty 4 to 7, and
				// 3 to 4 at difficulty 8 to 10. The integer Random.Range excludes its upper end,
				// hence the +1 on the maximum.
				int _MinAmout = 2;
				int _MaxAmout = 3;
				if (_diff >= 4 && _diff < 8)
					_MaxAmout = 4;
				else if (_diff >= 8 && _diff <=10)
				{
					_MinAmout = 3;
					_MaxAmout = 4;
				}

				int _desitineAmout = UnityEngine.Random.Range( _MinAmout , _MaxAmout + 1);

				return _desitineAmout;
			}
			else if (_level == 5)
			{
				// Level 5 gives 3 to 5 badges by default, 4 to 5 at difficulty 4 to 7, and 5 to 6
				// at difficulty 8 to 10.
				int _MinAmout = 3;
				int _MaxAmout = 5;
				if (_diff >= 4 && _diff < 8)
					_MinAmout = 4;
				else if (_diff >= 8 && _diff <=10)
				{
					_MinAmout = 5;
					_MaxAmout = 6;
				}
				
				int _desitineAmout = UnityEngine.Random.Range( _MinAmout , _MaxAmout+1);
				return _desitineAmout;
			}
		}

		// Failed rolls and levels above 5 give no badges.
		return 0;
	}


	/// <summary>
	/// 获取水晶的拆解
	/// </summary>
	/// <returns>The crystal_ from antique.</returns>
	/// <param name="_level">_level.</param>
	public static int Get_Crystal_FromAntique(int _level)
	{
		// The Antique amount is (int)(10000 × 0.01 / 30) = 3, and the ±5% jitter cannot move a
		// value that small. So level 4 yields 12 crystals.
		int _scoreClassify = GetCrystalByClassify(eRewardGetWay.Antique);
		int _finalCrystal = _level * _scoreClassify;
		return _finalCrystal;
	}


	/// <summary>
	/// Get_s the antique_ base rate.
	/// </summary>
	/// <returns>The antique_ base rate.</returns>
	/// <param name="_level">_level.</param>
	public static float Get_Antique_BaseRate(int _level)
	{
		float _tmpV = 0;

		// Each mMoreAntiqueLevel step adds 0.01, 0.02 or 0.04 to levels 1, 2 and 3. Level 2 with
		// mMoreAntiqueLevel 3 gives 0.10 + 0.06 = 0.16.
		MHGlobalData _global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>() as MHGlobalData;
		int _MoreAtqLevle = _global.mGameControlData.mMoreAntiqueLevel;

		switch(_level)
		{
		case 1:
			_tmpV = mAntiqueL1Rate;
			_tmpV += _MoreAtqLevle * 0.01f;
			break;
		case 2:
			_tmpV = mAntiqueL2Rate;
			_tmpV += _MoreAtqLevle * 0.02f;
			break;
		case 3:
			_tmpV = mAntiqueL3Rate;
			_tmpV += _MoreAtqLevle * 0.04f;
			break;
		case 4:
			// Levels 4 and 5 are fixed at 1.0, and any other level gets 0.
			_tmpV = 1.0f;
			break;
		case 5:
			_tmpV = 1.0f;
			break;
		}
		
		return _tmpV;
	}



	/// <summary>
	/// Gets the crystal by classify.
	/// </summary>
	/// <returns>The crystal by classify.</returns>
	/// <param name="_Reward">_ reward.</param>
	public static int GetCrystalByClassify(eRewardGetWay _Reward)
	{
		// Each source takes a fraction of 10000 and truncates it. CrystalBox gives 10000 × 0.2 / 3
		// = 666, Enemy gives 1000 / 15 = 66, and Antique gives 3.
		int _BaseNumber = 10000;

		int _randCrystalNum = 0;

		switch(_Reward)
		{
		case eRewardGetWay.CrystalBox:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL3Rate/3.0f);
			break;

		//玩家自己作用于奖励,必然是正面的
		case eRewardGetWay.Challenge:
			_randCrystalNum = (int)(_BaseNumber*0.4f/6.0f);
			break;

		case eRewardGetWay.EndBox:
			_randCrystalNum = (int)(_BaseNumber*0.030f);
			break;

		case eRewardGetWay.Enemy:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL2Rate/15.0f);
			break;

		//障碍物会有水晶产出.来标识难度系数
		case eRewardGetWay.Obstacle:
			_randCrystalNum = (int)(_BaseNumber*0.05f/15.0f);
			break;

		case eRewardGetWay.Skill:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL2Rate/2.0f);
			break;

		case eRewardGetWay.SpecialReward:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL2Rate/10.0f);
			break;

		case eRewardGetWay.Antique:
			_randCrystalNum = (int)(_BaseNumber*0.01f/30.0f);
			break;
		}

		
		// Adds ±5% jitter, truncated toward zero, so 666 moves by at most 33. Amounts below 20
		// never change because the offset stays under one. Unknown sources stay 0 and skip the
		// jitter.
		if (_randCrystalNum > 0)
		{
			float _offset = UnityEngine.Random.Range(-0.05f , 0.05f);
			_randCrystalNum += (int)(_offset * _randCrystalNum);
		}
		
		return _randCrystalNum;
	}




	/// <summary>
	/// 获取日月精华数量,根据规则
	/// </summary>
	/// <returns>The antique coinbase number.</returns>
	public static int GetAntiqueCoinbaseNumber(float _bounes)
	{
		// The bonus is scaled by 100 and truncated, so 1.5 becomes 150.
		return (int)(_bounes*100);
	}
	/// <summary>
	/// 根据奖励方式获取日月精华数量
	/// </summary>
	/// <returns>The antique coin number classify.</returns>
	/// <param name="_Reward">_ reward.</param>
	public static int GetAntiqueCoinNumberClassify(eRewardGetWay _Reward , float _bounes)
	{
		// There is no jitter here, and Enemy and Antique have no case, so both give 0. A bonus of
		// 2.0 makes the base 200, which gives EndBox 30 and CrystalBox 10.
		int _BaseNumber = GetAntiqueCoinbaseNumber(_bounes);

		int _randCrystalNum = 0;
		
		switch(_Reward)
		{

		case eRewardGetWay.CrystalBox:
			_randCrystalNum = (int)(_BaseNumber*0.150f/3.0f);
			break;
			
		//玩家自己作用于奖励,必然是正面的
		case eRewardGetWay.Challenge:
			_randCrystalNum = (int)(_BaseNumber*0.350f/6.0f);
			break;
			
		case eRewardGetWay.EndBox:
			_randCrystalNum = (int)(_BaseNumber*0.150f);
			break;
			
		//障碍物会有水晶产出.来标识难度系数
		case eRewardGetWay.Obstacle:
			_randCrystalNum = (int)(_BaseNumber*0.05f/20.0f);
			break;
			
		case eRewardGetWay.Skill:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL2Rate/2.0f);
			break;
			
		case eRewardGetWay.SpecialReward:
			_randCrystalNum = (int)(_BaseNumber*mAntiqueL2Rate/10.0f);
			break;
		}
		
		return _randCrystalNum;
	}


	
	/// <summary>
	/// Get_s the antique_ number_ form in coin_.
	/// </summary>
	/// <returns>The antique_ number_ form in coin_.</returns>
	/// <param name="_inCoin">_in coin_.</param>
	public static List<int> Get_AntiqueNumber_FormInCoin(int _inCoin , float _bounes , 
	                                              int _l1 = 0 , 
	                                              int _l2 = 0 , 
	                                              int _l3 = 0 , 
	                                              int _l4 = 0 , 
	                                              int _l5 = 0)
	{
		// Five slots, indexed by an eAntiqueLevel constant minus one. A tier that is not filled
		// stays 0.
		List<int> _tmpReq = new List<int>();

		for (int i = 0 ; i < 5 ; i++)
			_tmpReq.Add(0);

		int _leftCoin = _inCoin;

		// Per-item coin costs scale with the bonus and are truncated. The L5 and L4 costs are
		// divisors, so _bounes must keep them above zero (at least 0.2 and about 0.34) whenever
		// _l5 or _l4 is set.
		int _L5BaseCoin = (int)(5 * _bounes);
		int _L4BaseCoin = (int)(3 * _bounes);

		int _OnceBaseCoin = (int)(1*_bounes);
	
		// L5 and then L4 take as many whole items as the remaining coins buy. With 23 coins and
		// bonus 2, L5 costs 10, so it gets 2 items and 3 coins are left.
		if (_l5 > 0)
		{
			int _tmpl5 = _leftCoin / _L5BaseCoin;
			_tmpReq[eAntiqueLevel.Level5-1] = _tmpl5;
			_leftCoin -= (_tmpl5 * _L5BaseCoin);
		}	

		if (_l4 > 0)
		{
			int _tmpl4 = _leftCoin / _L4BaseCoin;
			_tmpReq[eAntiqueLevel.Level4-1] = _tmpl4;
			_leftCoin -= (_tmpl4 * _L4BaseCoin);
		}	

		// The lower tiers do not divide the coins. Each enabled tier that still has coins gets a
		// fixed 2 and costs one base price, so the remainder can go negative. Continuing the
		// example with L3 and L2 enabled, L3 leaves 1 coin and L2 leaves -1.
		if (_l3 > 0 && _leftCoin > 0)
		{
			int _tmpl3 = 2;
			_tmpReq[eAntiqueLevel.Level3-1] = _tmpl3;
			_leftCoin -= _OnceBaseCoin;
		}	
		if (_l2 > 0 && _leftCoin > 0)
		{
			int _tmpl2 = 2;
			_tmpReq[eAntiqueLevel.Level2-1] = _tmpl2;
			_leftCoin -= _OnceBaseCoin;
		}
		if (_l1 > 0 && _leftCoin > 0)
		{
			int _tmpl1 = 2;
			_tmpReq[eAntiqueLevel.Level1-1] = _tmpl1;
			_leftCoin -= _OnceBaseCoin;
		}

		return _tmpReq;
	}



	/// <summary>
	/// Get_s the antique_ level_ skill form.
	/// </summary>
	/// <returns>The antique_ level_ skill form.</returns>
	/// <param name="_diff">_diff.</param>
	public static int Get_AntiqueLevel_SkillForm(int _diff)
	{
		// Difficulty 0 to 4 gives 3, 5 to 8 gives 4, 9 to 10 gives 5, and any other value gives 1.
		switch(_diff)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			return 3;
		case 5:
		case 6:
		case 7:
		case 8:
			return 4;
		case 9:
		case 10:
			return 5;
		default:
			return 1;
		}
	}




	/// <summary>
	/// Get_s the score_ crystal box.
	/// </summary>
	/// <param name="_glod">_glod.</param>
	public static void Get_Score_CrystalBox(out int _glod , out int _skill, int _level)
	{
		// Both outputs are zeroed first, so a level outside 1 to 4 returns 0 gold and 0 skill.
		_glod = 0;
		_skill = 0;
		
		switch(_level)
		{
		case 1:
			_glod = 20;
			_skill = 15;
			break;
		case 2:
			_glod = 25;
			_skill = 20;
			break;
		case 3:
			_glod = 35;
			_skill = 25;
			break;
		case 4:
			_glod = 40;
			_skill = 30;
			break;
		}
	}
}
