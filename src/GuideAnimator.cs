/*
 * Plays the guide overlay, using mState as a small state machine: -1 idle, 0 opening, 1 waiting
 * for the button, 2 closing. StartToShow reveals one page and plays the begin animation. The
 * animation end callback moves 0 to 1, a button click in state 1 plays the end animation, and the
 * end callback in state 2 hides everything and invokes the caller's action. Init must run before
 * StartToShow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GuideAnimator
{
    MHGlobalData mGlobaldata;
    public GameObject mRoot;

    MHUnit mUnit;

    tk2dCamera mUICamera;

    int mState;
    int mGuideIndex;

    protected tk2dUIItem mBackBtn;
    protected List<GameObject> mGuideList;
    protected Animation mMidAnimation;
    protected AnimationEventCall mAnimationCall;
    protected System.Action mCallBack;

    public GuideAnimator()
    {
    }

    void HideAllGuide()
    {
        for(int i=0;i<mGuideList.Count;i++)
        {
            mGuideList[i].SetActive(false);
        }
    }

    public void Init(GameObject _root)
    {
        mRoot = _root;

        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();

        mUICamera = mGlobaldata.mUICamera;

        mBackBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mRoot, "GuideBtn");
        mBackBtn.OnClick += ClickBtnEnd;
        mBackBtn.gameObject.SetActive(false);

        mMidAnimation = ToolsEx.FindScriptInChild<Animation>(mRoot, "AnimationRoot");
        mAnimationCall = mMidAnimation.gameObject.AddComponent<AnimationEventCall>();
        mAnimationCall.mAnimation = mMidAnimation;
        mAnimationCall.mEventCallBack = AnimationEndCall;

        mGuideList = new List<GameObject>();
        // Expects children Guide1 to Guide5 under AnimationRoot; list index 0 holds Guide1.
        for(int i=0;i<5;i++)
        {
            GameObject gui = (ToolsEx.FindScriptInChild<Transform>(mMidAnimation.gameObject, "Guide" + (i + 1))).gameObject;
            mGuideList.Add(gui);
        }
        mState = -1;
        HideAllGuide();
    }

    /// <summary>
    /// 动画播放会回调
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_animationName"></param>
    protected void AnimationEndCall(string _type, string _animationName)
    {
        // Both the begin and end animations report here, and mState tells them apart; callbacks
        // arriving in states -1 or 1 are ignored.
        if (mState == 0)
        {
            mState = 1;
        }
        else if(mState == 2)
        {
            mState = -1;
            mBackBtn.gameObject.SetActive(false);
            HideAllGuide();
            if(mCallBack!=null)
            {
                mCallBack();
            }
        }
    }

    protected void ClickBtnEnd()
    {
        // Clicks during the opening or closing animation are ignored, so the end animation cannot
        // be restarted mid-play.
        if (mState == 1)
        {
            mState = 2;
            mAnimationCall.PlayAnimation("GuideRoot_end");
        }
    }

    public void StartToShow(int _state,System.Action _action = null)
    {
        mState = 0;
        this.mRoot.SetActive(true);
        this.mBackBtn.gameObject.SetActive(true);
        mAnimationCall.PlayAnimation("GuideRoot_begin");
        mGuideIndex = _state;
        // _state is 1-based: values 1 to 5 select Guide1 to Guide5, and any other value throws.
        mGuideList[mGuideIndex - 1].gameObject.SetActive(true);
        mCallBack = _action;
    }

    // Update is called once per frame
    public void Update()
    {
    }
}
