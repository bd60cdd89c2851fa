/*
 * Swings a value back and forth between two endpoints. Start sets the range, half-period and
 * easing; each Update advances time and re-evaluates the ease function; Value exposes the result.
 */
using UnityEngine;

//呼吸动画，在两个数值间来回
public class BreatheTween
{
	EasingFunction mEaseFunc;
	float mRunTime;
	float mMaxTime;
	float mFromValue;
	float mToValue;
	bool misRunning = false;
	float mValue;

	public float Value
	{
		get { return mValue; }
	}

	public void Start(float _form, float _to, float _time, EaseType _type = EaseType.linear)
	{
		misRunning = true;
		mMaxTime = _time;
		// Durations at or below 0.0001 are raised to 0.001, so the divisions in Update never
		// divide by zero.
		if (mMaxTime <= 0.0001f)
			mMaxTime = 0.001f;
		mRunTime = 0;
		mFromValue = _form;
		mToValue = _to;
		mValue = _form;
		mEaseFunc = EaseTween.instance.GetEaseFunction(_type);
	}

	public void Update()
	{
		if (misRunning == false)
			return;

		// Time wraps over one full there-and-back cycle, which lasts twice mMaxTime.
		mRunTime = (mRunTime + TimeMgr.deltaTime) % (mMaxTime * 2);
		float _time = mRunTime / mMaxTime;
		// The second half is mirrored. With mMaxTime 1, a run time of 1.5 gives 1.5 and then 0.5,
		// heading back toward the start value.
		if (_time > 1)
			_time = 2 - _time;
		mValue = mEaseFunc(mFromValue, mToValue, _time);
	}
}
