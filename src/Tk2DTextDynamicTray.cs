/*
 * Shows an integer on a tk2d text mesh. ForceSet sets the value at once, while StartShowValue
 * counts up or down from the displayed value over 0.4 seconds. The ValueTween calls back with each
 * interim value, which is cut to an int and written to the text. The tween advances only when the
 * owner calls Update.
 */
using UnityEngine;

public class Tk2DTextDynamicTray
{
    protected tk2dTextMesh mTextRoot;

    protected ValueTween mValueTween;
    protected int mTargetValue;
    protected int mTempValue;
    protected bool mIsTween;

    public int value
    {
        get { return mTargetValue; }
    }

    public Tk2DTextDynamicTray()
    {
    }

    public void Init(tk2dTextMesh _textmesh)
    {
        mTextRoot = _textmesh;
        mValueTween = new ValueTween();

        mTargetValue = 0;
        mTempValue = 0;
        mIsTween = false;
    }

    public void SetColor(Color _color)
    {
        mTextRoot.color = _color;
    }

    public void ForceSet(int _value)
    {
        mTempValue = _value;
        mTargetValue = _value;

        mTextRoot.text = _value.ToString();
    }

	public void StartShowValue(int _value)
	{
		mTargetValue = _value;
		mIsTween = true;
		// The tween starts from mTempValue, so a new target set mid-tween continues from the
		// number currently on screen.
		mValueTween.Start(mTempValue,mTargetValue,0.4f,Event_ScoreCount,EaseType.easeInOutCirc);
	}

	private void Event_ScoreCount(float _value,bool isDone)
	{
		if(isDone)
		{
			mIsTween = false;
		}
		mTempValue = (int)_value;

		mTextRoot.text = mTempValue.ToString();
	}

	public void Update()
	{
		if(mTextRoot != null && mIsTween)
		{
			mValueTween.Update ();
		}
	}

	public void Destory()
	{
		mTextRoot = null;
		mValueTween = null;
	}
}
