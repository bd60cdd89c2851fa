/*
 * Run speeds picked by speed level. Level 2 adds 50 to the normal and sprite bases of 200 and 300,
 * level 3 adds another 50 at most from level difficulty, and any other level keeps the bases. The
 * Get methods only return values, while SetSpeedLevel writes them into the shared static fields;
 * the spline speeds are never changed here.
 */
using UnityEngine;

/// <summary>
/// Speed new for 20130926【新速度记录】
/// </summary>
public static class SpeedData
{
	/// <summary>
	/// 正常运行路径的初始速度
	/// </summary>
	public static float mNormalRunSpeed = 200f;
	public static float mSpriteSpeed    = 300f;

	public static float mSplineSpeed = 350;
	public static float mSplineSpriteSpeed = 500; 

	public static float GetNormalSpeed(int _SpeedLevel , int _levelDiff)
	{
		float _tmpSpeed = 200;

		if (_SpeedLevel == 2)
		{
			_tmpSpeed = 250;
		}
		else if(_SpeedLevel == 3)
		{
			_tmpSpeed = 250;
			// The offset is difficulty × 50, capped at 50. Any difficulty of 1 or more gives the
			// full 50, 0 gives none, and a negative value lowers the speed. Speed level 3 at
			// difficulty 2 gives 300.
			float _offset = _levelDiff * 50.0f;
			if (_offset >= 50.0f)
				_offset = 50.0f;
			_tmpSpeed += _offset;
		}
		else
		{
			_tmpSpeed = 200;
		}

		return _tmpSpeed;
	}


	public static float GetSpriteSpeed(int _SpeedLevel , int _levelDiff)
	{
		float _tmpSpeed = 300f;
		
		if (_SpeedLevel == 2)
		{
			_tmpSpeed = 350;
		}
		else if(_SpeedLevel == 3)
		{
			_tmpSpeed = 350;
			float _offset = _levelDiff * 50.0f;
			if (_offset >= 50.0f)
				_offset = 50.0f;
			_tmpSpeed += _offset;
		}
		else
		{
			_tmpSpeed = 300;
		}
		
		return _tmpSpeed;
	}












	/// <summary>
	/// Sets the speed level.
	/// </summary>
	/// <param name="_SpeedLevel">_ speed level.</param>
	/// <param name="_levelDiff">_level diff.</param>
	public static void SetSpeedLevel(int _SpeedLevel , int _levelDiff)
	{
		// Uses the same table as the two getters but stores the results. Speed level 3 at
		// difficulty 1 sets 300 and 400.
		if (_SpeedLevel == 2){
			mNormalRunSpeed = 250;
			mSpriteSpeed = 350;
		}
		else if(_SpeedLevel == 3){
			mNormalRunSpeed = 250;
			mSpriteSpeed = 350;
			float _offset = _levelDiff * 50.0f;
			if (_offset >= 50.0f)
				_offset = 50.0f;
			mNormalRunSpeed += _offset;
			mSpriteSpeed += _offset;
		}
		else
		{
			mNormalRunSpeed = 200;
			mSpriteSpeed = 300;
		}
	}
}
