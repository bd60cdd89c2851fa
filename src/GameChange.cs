/*
 * Values that grow with difficulty and with repeated use. Each SingleChangeValueTray holds a base
 * value, a difficulty rate and a grow rate, and GameChangeData owns four of them, for skills,
 * hearts, sun badges and bonuses. InitValue sets the bases and SetDifficultyValue sets the rates.
 * AddAmout marks a use, AddCostLevel later turns that mark into one level, and finalValue turns
 * the level into growth.
 */
using UnityEngine;

public class SingleChangeValueTray
{

	public int mBaseValue;
	public float mDifAddRate;

	public int mTotalAmout;
	public int mCurrentLevel;

	protected float mGrowRate;

	protected bool mIsUse;

	
	
	public SingleChangeValueTray()
	{

	}

	/// <summary>
	/// finalValue将return掉基础加成，难度加成，使用次数增长值总和
	/// </summary>
	/// <value>The final value.</value>
	public int finalValue
	{
		get
		{

			// The base is scaled by (1 + difficulty rate) and truncated, then scaled by (1 + grow
			// rate × level) and truncated again. Base 3000, rate 0.5, grow 0.25 and level 2 give
			// 4500 and then 6750. A grow rate of zero or less skips the second step.
			int _Value = (int)(mBaseValue*(1 + mDifAddRate));
			float _growRate = (mGrowRate * mCurrentLevel);
			int _final = (int)(_Value * (1 + _growRate));
			if(_growRate <= 0)
			{
				_final = _Value;
			}
			return _final;
		}
	}


	public int GetSkillFinalValue(int _baseValue)
	{
		// Uses the same two-step formula as finalValue, but on the given base instead of
		// mBaseValue.
		int _Value = (int)(_baseValue*(1 + mDifAddRate));
		float _growRate = (mGrowRate * mCurrentLevel);
		int _final = (int)(_Value * (1 + _growRate));
		if(_growRate <= 0)
		{
			_final = _Value;
		}
		return _final;
	}



	/// <summary>
	/// 重置数据
	/// </summary> 
	public void Reset()
	{
		mTotalAmout = 0;
		mCurrentLevel = 0;
		mIsUse = false;
	}

	/// <summary>
	/// 使用计数器加1
	/// </summary>
	public void AddAmout()
	{
		mTotalAmout ++;
		mIsUse = true;
	}

	public void ClearCostLevel()
	{
		mCurrentLevel = 0;
	}

	/// <summary>
	/// Boss levels never count. A level is added only if AddAmout ran since the last counted level,
	/// and clearing mIsUse means several uses still add just one.
	/// </summary>
	public void AddCostLevel(bool _isBoss)
	{
		if (_isBoss)
			return;
		//以防止计数混乱
		if (!mIsUse)
			return;
		else
		{
			//只计数玩家到此处时，使用过的种类的消耗
			mIsUse = false;
			mCurrentLevel ++;
		}
	}

	public void InitBaseValue(int _basevalue)
	{
		mBaseValue = _basevalue;
	}

	/// <summary>
	/// 获取难度增长值
	/// </summary>
	/// <param name="_DifAddValue">难度值</param>
	public void SetDifValue(float _DifAddValue,float _growRate)
	{
		mDifAddRate = _DifAddValue;
		mGrowRate = _growRate;
	}
}

public class GameChangeData
{

	public SingleChangeValueTray mBuySkill = new SingleChangeValueTray();
	public SingleChangeValueTray mHeart = new SingleChangeValueTray();
	public SingleChangeValueTray mSunBadge = new SingleChangeValueTray();
	public SingleChangeValueTray mBonuses = new SingleChangeValueTray();
	
	public GameChangeData()
	{
	
	}




	public void Reset()
	{
		mBuySkill.Reset();
		mHeart.Reset();
		mSunBadge.Reset();
		mBonuses.Reset();
	}




	public void InitValue()
	{
		//2500是基数
		int _dayBase = 2500;
		mBuySkill.InitBaseValue(_dayBase);
		mHeart.InitBaseValue(_dayBase + 500);
		mSunBadge.InitBaseValue(_dayBase);
		mBonuses.InitBaseValue(_dayBase);
	}

	public void SetDifficultyValue(int _dif)
	{
		float _DifFactory = GetDifFactory(_dif);
		float _GrowFactory = GetGrowFactory(_dif);
		
		// The skill tray gets a grow rate of 0, so its value depends only on difficulty.
		mBuySkill.SetDifValue(_DifFactory , 0);
		mHeart.SetDifValue(_DifFactory , _GrowFactory);
		mSunBadge.SetDifValue(_DifFactory,_GrowFactory);
		mBonuses.SetDifValue(_DifFactory,_GrowFactory);
	}
	//根据难度的段位数获得难度因子
	protected float GetDifFactory(int _diff)
	{
		// Section count 2 gives 0, 3 gives 0.5 and 4 gives 1.0. Difficulty 6 has 3 sections, so a
		// base of 2500 becomes 3750.
		int _section = CountDatabase.Get_Level_SectionNumber(_diff);
		
		float _tmpR = 0;
		
		switch (_section)
		{
		case 2:
			_tmpR = 0;
			break;
		case 3:
			_tmpR = 0.50f;
			break;
		case 4:
			_tmpR = 1.00f;
			break;
		case 5:
			_tmpR = 1.50f;
			break;
		}

		return _tmpR;
		
	}
	/// <summary>
	/// Gets the grow factory.
	/// </summary>
	/// <returns>The grow factory.</returns>
	/// <param name="_diff">_diff.</param>
	protected float GetGrowFactory(int _diff)
	{
		// A difficulty outside 0 to 10 returns a grow rate of 0, which turns off use-based growth.
		switch (_diff)
		{
		case 0:
		case 1:
		case 2:
			return 0.25f;
			
		case 3:
		case 4:
			return 0.50f;
			
		case 5:
		case 6:
			return 0.60f;
			
		case 7:
		case 8:
			return 0.7f;
			
		case 9:
		case 10:
			return 0.8f;
		}

		return 0;
		
	}
	
}
