using UnityEngine;

public class GameControlData
{
	/// <summary>
	/// 游戏模式
	/// </summary>
	public eGameTopMode mGameTopMode;
	

	/// <summary>
	/// 更高级的日月精华等级
	/// </summary>
	public int mMoreAntiqueLevel;

	/// <summary>
	/// 惊喜系数
	/// </summary>
	public int mSurpriseLevel;

	/// <summary>
	/// 游戏用日光农药用量..进入游戏即扣除
	/// </summary>
	public int mSunBadge;
	
	public int mMaxSunBadge;
	
	/// <summary>
	/// 能进入的最大难度
	/// </summary>
	public int mMaxDifficulty;

	
	/// <summary>
	/// 道具购买计数器
	/// </summary>
	public int mItemBuyAmout;
	
	/// <summary>
	/// 技能出现的计数器
	/// </summary>
	public int mSkillOutAmout;
	
	public GameControlData()
	{
		
	}
	
	
	


	/// <summary>
	/// 改变日光农药值
	/// </summary>
	/// <param name="_sunbadge">_sunbadge.</param>
	public void ChangeSunBadge(int _sunbadge , bool _isStore = false)
	{
		// Only non-store gains are capped at mMaxSunBadge, so store purchases can push the value
		// above it. The total is never left below 0.
		mSunBadge += _sunbadge;

		if (!_isStore)
		{
			if (_sunbadge > 0 && mSunBadge > mMaxSunBadge)
				mSunBadge = mMaxSunBadge;
		}

		if (mSunBadge < 0)
			mSunBadge = 0;

		Event_PreGame_SunBadge _evt = new Event_PreGame_SunBadge();
		
		// The event carries the requested delta, not the amount actually applied after clamping.
		_evt.mAddValue = _sunbadge;
		_evt.mValue = mSunBadge;
		
		EventInterface.BroadCastEvent(_evt);
	}
}
