/*
 * Interpolates a float from a start value to an end value over a duration. Each Update call
 * advances time by TimeMgr.deltaTime and passes the eased value, with an end flag, to an optional
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

//数值动画
public class ValueTween
{
	EasingFunction mEaseFunc; //缓动函数指针
    float mRunTime; //运行时间
	float mMaxTime;
	float mFromValue;
	float mToValue;
	bool misRunning = false;
	bool mIsEnd = false;
	float mValue;
	Event_ValueCount mCallBack;
    public float Value
    {
        get 
		{ return mValue; }
    }

	public bool IsEnd
	{
		get { return mIsEnd; }
	}

	public void Start(float _form, float _to, float _time,Event_ValueCount _action, EaseType _type = EaseType.linear)
	{
		misRunning = true;
		mIsEnd = false;
		mMaxTime = _time;
		// Very short durations become 0.001 so the division in Update never divides by zero.
		if (mMaxTime <= 0.0001f)
			mMaxTime = 0.001f;
		mRunTime = 0;
		mValue = 0;
		mFromValue = _form;
		mToValue = _to;
		mCallBack = _action;
		mEaseFunc = EaseTween.instance.GetEaseFunction(_type);

	}

	public void SetTimeScale(float _scale)
	{
		if (_scale < 0)
			_scale = 0;

		// Jumps to a fraction of the duration, e.g. max time 2 with scale 0.5 gives run time 1.
		// Values above 1 are capped on the next Update.
		mRunTime = mMaxTime * _scale;
	}

	public void Update()
	{
		if (misRunning == false)
			return;

		mRunTime += TimeMgr.deltaTime;
        if (mRunTime >= mMaxTime)
		{
            mIsEnd = true;
			misRunning = false;
			// Clamping here makes the final fraction exactly 1, so the last value is the eased end
			// value.
			mRunTime = mMaxTime;
		}

        float _time = mRunTime / mMaxTime;
		mValue = mEaseFunc(mFromValue, mToValue, _time);

		if (mCallBack != null)
		{
			mCallBack(mValue, mIsEnd);
		}

	}





}
