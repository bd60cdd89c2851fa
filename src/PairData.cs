using UnityEngine;

/// <summary>
/// 双斧数据.docx
/// </summary>
public class PairData
{
	/// <summary>
	/// 英雄HP
	/// </summary>
	public int mLeftLife;
	public int mMaxLife = 3;
	
	/// <summary>
	/// 英雄Mp
	/// </summary>
	public float mEnergy;
	/// <summary>
	/// At mCostSpeed 26 per second a full bar of 100 drains in about 3.8 seconds; at 25 per second
	/// it refills in 4.
	/// </summary>
	public float mEnergyMax = 100;
	
	/// 能量消耗速度
	public float mCostSpeed = 26; // 每秒钟消耗多少
	
	/// 能量恢复速度
	public float mRecoverSpeed = 25;
	
	/// <summary>
	/// 是否消耗中;荡秋千飞空中
	/// </summary>
	public bool mIsCostEnergy;
	
	/// <summary>
	/// 是否处于无限MP状态
	/// </summary>
	public bool mIsInfinite;
	
	public PairData()
	{
	
	}




	
	
	
	
	/// <summary>
	/// Adds the erger.
	/// </summary>
	/// <param name="_en">_en.</param>
	public void AddEnerger(float _en)
	{
		mEnergy += _en;

		if (mEnergy >= mEnergyMax)
			mEnergy = mEnergyMax;
	}
	
	
	/// <summary>
	/// hp发生增减
	/// </summary>
	/// <param name="_change">_change.</param>
	public void HpChange(int _change)
	{
		// Clamped to 0–mMaxLife. The event still reports the requested change, and healing plays
		// its sound even when already at full life.
		mLeftLife += _change;

		//加减血量的正负变化,但不应该超出自己的HP
		if (mLeftLife < 0)
			mLeftLife = 0;

		if (mLeftLife >= mMaxLife)
			mLeftLife = mMaxLife;

		Event_State_HpChange _evt = new Event_State_HpChange();
		_evt.mHpChange = _change;
		EventInterface.BroadCastEvent(_evt);

		//加血
		if (_change > 0)
		{
			MHGlobalData _global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>() as MHGlobalData;
			_global.PlayAudio(eSoundPlay.g_addhp,false);
		}

	}
	
	/// <summary>
	/// Resets all.
	/// </summary>
	public void ResetAll()
	{
		//地图中道具的重置
		mEnergyMax = 100;
		// Maximums must be restored before Reset, because Reset refills life and energy from them.
		mMaxLife = 3;
		Reset();
	}


	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		mEnergy = mEnergyMax;
		mLeftLife = mMaxLife;
		
		mIsCostEnergy = false;
		mIsInfinite = false;
	}
	
	/// <summary>
	/// Sets the energy cost.
	/// </summary>
	/// <param name="_cost">If set to <c>true</c> _cost.</param>
	public void SetEnergyCost(bool _cost)
	{
		mIsCostEnergy = _cost;
	}



	
	/// <summary>
	/// 英雄在拉绳子到最大后,出绳状态(飞中以及摆秋千态时),消耗MP
	/// 非该状态则恢复MP
	/// </summary>
	public void Update()
	{
		if (mIsCostEnergy)
		{
			if (!mIsInfinite)
			{
				// Infinite mode neither drains nor recovers while cost is on.
				mEnergy -= TimeMgr.deltaTime * mCostSpeed;
				if (mEnergy <= 0)
				{
					mEnergy = 0;
					// 英雄进去MP空状态
					Event_PairState_EnergyOut _evtEnergy = new Event_PairState_EnergyOut();
					// This is broadcast on every Update while cost stays on at zero energy, so
					// listeners must tolerate repeats.
					EventInterface.BroadCastEvent(_evtEnergy);
				}
			}
		}
		else
		{
			mEnergy += TimeMgr.deltaTime * mRecoverSpeed;
			if (mEnergy >= mEnergyMax)
				mEnergy = mEnergyMax;
		}
	}
}
