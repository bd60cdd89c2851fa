/*
 * Slides a black-smoke cover across the screen around loading and reports progress through global
 * GEvent_LoadGame_End events carrying the state. Start tweens the cover in from x 2500 to 0 over
 * 2.5 s (state 0); on arrival, or at once through MidStart, the state becomes 1, the loading icon
 * shows and an event is sent. BackOff slides it out to -2500 (state 2), then hides the root, sets
 * state -1 and sends a second event. Update runs from the static frame list and removes itself
 * once the tween has ended and the state is back at -1.
 */
using DevTools;
using UnityEngine;

public class LoadBlackSmoke
{
    protected GameObject mRoot;
    protected GameObject mMoveRoot;
    public int state{get{ return mState;}}

    protected ValueTween mValueTween;
    protected GameObject mLoadIcon;

    protected int mState;

    protected float mRadioX = 2500f;
    public LoadBlackSmoke()
    {

    }
    public void Init(GameObject _root)
    {
        mRoot = _root;
        mMoveRoot = mRoot.FindScriptInChild<Transform>("MoveRoot").gameObject;

        mRoot.transform.localPosition = new Vector3(0f,0f,-100);
        mRoot.SetActive(false);

        mValueTween = new ValueTween();
        mState = -1;

        mLoadIcon = mRoot.FindScriptInChild<Transform>("UI_LoadIcon").gameObject;
        mLoadIcon.SetActive(false);

    }
    public void Start()
    {
        TimeInterface.AddFrameStatic(Update);
        mRoot.SetActive(true);
        GraphTools.Set2DPosLocal(mMoveRoot, mRadioX, 0f);
        mValueTween.Start(mRadioX, 0f, 2.5f, StartValueTween, EaseType.linear);
        mState = 0;
    }

	public void MidStart()
	{
		TimeInterface.AddFrameStatic(Update);
		mRoot.SetActive(true);
		GraphTools.Set2DPosLocal(mMoveRoot, 0f, 0f);
		StartEnd ();
	}
    protected void StartValueTween(float _value,bool isDone)
    {
        GraphTools.Set2DPosLocal(mMoveRoot, _value, 0f);

        if(isDone)
        {
            StartEnd();
        }

    }
    protected void StartEnd()
    {
        mState = 1;
        mLoadIcon.SetActive(true);
		BorcastEvent ();
    }
    /// <summary>
    /// Expected after state 1; listeners hear of the exit only when the slide-out completes.
    /// </summary>
    public void BackOff()
    {
        mLoadIcon.SetActive(false);
        mValueTween.Start(0, -mRadioX, 2.5f, BackOffValueTween, EaseType.linear);
        mState = 2;
    }
    protected void BorcastEvent()
    {
		GEvent_LoadGame_End tEvent = new GEvent_LoadGame_End();
        tEvent.mState = mState;
        EventInterface.BroadCastEventGlobal(tEvent);
    }
    protected void BackOffValueTween(float _value, bool isDone)
    {
        GraphTools.Set2DPosLocal(mMoveRoot, _value, 0f);

        if (isDone)
        {
            BackOffEnd();
        }
    }
    protected void BackOffEnd()
    {
        mRoot.SetActive(false);
        mState = -1;

		BorcastEvent ();
    }
    protected void Update(TimeTick _tt)
    {
        mValueTween.Update();
        if(mValueTween.IsEnd && mState == -1)
        {
            _tt.mEnd = true;
        }
    }

}
