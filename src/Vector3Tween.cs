/*
 * Animates a Vector3 by running one ValueTween per axis with the same duration and easing. Each
 * Update combines the three axis values and reports the vector to a callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class Vector3Tween
{
	Vector3 mOrg;
	Vector3 mTarget;
	ValueTween[] mTweenList;
	Event_Vector3Tween mCallBack;
	bool misRunning = false;
	bool mIsEnd = false;


	public void Start(Vector3 _org,Vector3 _tar,float _time,Event_Vector3Tween _action,EaseType _type = EaseType.linear)
	{
		mOrg = _org;
		mTarget = _tar;
		mCallBack = _action;

		// Fresh axis tweens are created on every Start, without callbacks, because this class
		// reads their Value directly.
		mTweenList = new ValueTween[3];
		mTweenList[0] = new ValueTween();
		mTweenList[0].Start(mOrg.x, mTarget.x, _time,null, _type);
		mTweenList[1] = new ValueTween();
		mTweenList[1].Start(mOrg.y, mTarget.y, _time, null, _type);
		mTweenList[2] = new ValueTween();
		mTweenList[2].Start(mOrg.z, mTarget.z, _time, null, _type);

		misRunning = true;
		mIsEnd = false;
	}



	public void Update()
	{
		// Makes Update safe before Start, when mTweenList is still null.
		if (misRunning == false)
			return;

		Vector3 ret = new Vector3();
		mTweenList[0].Update();
		ret.x = mTweenList[0].Value;
		mTweenList[1].Update();
		ret.y = mTweenList[1].Value;
		mTweenList[2].Update();
		ret.z =  mTweenList[2].Value;

		if (mCallBack != null)
		{

            // All three axes share the same duration, so they finish on the same frame; the vector
            // tween ends only when every axis has ended.
            if (mTweenList[0].IsEnd & mTweenList[1].IsEnd & mTweenList[2].IsEnd)
			{
				mIsEnd = true;
				misRunning = false;
			}



            mCallBack(ret, mIsEnd);

		}


	}






}
