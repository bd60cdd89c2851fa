/*
 * Tutorial overlay driven by mState: -1 idle, 0 opening animation, 1 waiting for the back button,
 * 2 closing animation. StartToShow shows one left and one right guide page and blocks unit
 * operation. The animation-end callback moves 0 to 1, a click in state 1 plays the closing
 * animation, and the end of that animation restores operation and broadcasts a guide-end event.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Guide : UIEntity
{
	MHGlobalData						mGlobaldata;
	MHUnit						mUnit;
	
	tk2dCamera 							mUICamera;

	protected tk2dUIItem 				mBackBtn;

	protected List<GameObject>			mLeftList;
	protected List<GameObject>			mRightList;

	protected Animation					mMidAnimation;

	protected AnimationEventCall			mAnimationCall;

	int 								mState;
	int 								mGuideIndex;

	public UI_Guide() : base(eUIType.Guide)
	{
	}

	void HideAllGuide()
	{
		for (int i = 0; i < mLeftList.Count; ++i) 
		{
			mLeftList[i].SetActive(false);
		}
		for (int i = 0; i < mRightList.Count; ++i) 
		{
			mRightList[i].SetActive(false);
		}
	}
	
	private void Init()
	{
		// A z of -400 places the overlay in front of the other UI at z 0.
		mRoot.transform.localPosition		= new Vector3(0,0,-400);
		mGlobaldata						= ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mUnit						= ToolInterface.GetMoudleHandler<MHUnit>();
		
		mUICamera							= mGlobaldata.mUICamera;
		mBackBtn							= ToolsEx.FindScriptInChild<tk2dUIItem>(mRoot,"BackBtn");
		mBackBtn.OnClick 					+= ClickBtnEnd;
		mBackBtn.gameObject.SetActive(false);

		mMidAnimation						= ToolsEx.FindScriptInChild<Animation>(mRoot,"Mid");

		// The callback component is added at runtime, so every animation end on "Mid" goes to
		// AnimationEndCall.
		mAnimationCall						= mMidAnimation.gameObject.AddComponent<AnimationEventCall>();
		mAnimationCall.mAnimation			= mMidAnimation;
		mAnimationCall.mEventCallBack		= AnimationEndCall;

		var leftRoot						= ToolsEx.FindScriptInChild<Transform>(mMidAnimation.gameObject,"LeftRoot").gameObject;
		mLeftList							= new List<GameObject>();
		// Five pages per side, named Guide1 to Guide5, stored at index 0 to 4.
		for (int i = 0; i < 5; ++i) 
		{
			var guide						= ToolsEx.FindScriptInChild<Transform>(leftRoot,"Guide" + (i + 1)).gameObject;
			mLeftList.Add(guide);
		}

		var rightRoot						= ToolsEx.FindScriptInChild<Transform>(mMidAnimation.gameObject,"RightRoot").gameObject;
		mRightList							= new List<GameObject>();
		for (int i = 0; i < 5; ++i) 
		{
			var guide						= ToolsEx.FindScriptInChild<Transform>(rightRoot,"Guide" + (i + 1)).gameObject;
			mRightList.Add(guide);
		}

		mState								= -1;
		HideAllGuide();
	}

	protected void AnimationEndCall(string _type,string _animationName)
	{
		// An animation end is acted on only in state 0 or 2. In any other state it is ignored.
		if (mState == 0)
		{
			mState							= 1;
		}
		else if (mState == 2)
		{
			mState							= -1;
			mBackBtn.gameObject.SetActive(false);
			HideAllGuide();
			mUnit.SetCanOperation(true);
			Event_UI_GuideEnd end			= new Event_UI_GuideEnd();
			EventInterface.BroadCastEvent(end);
		}
	}

	protected void ClickBtnEnd()
	{
		// Clicks outside state 1 are ignored, so the button does nothing while an animation is
		// still playing.
		if (mState == 1)
		{
			mState							= 2;
			mAnimationCall.PlayAnimation("start_end");
		}
	}
	
	public void StartToShow(int _state)
	{
		mState								= 0;
		mBackBtn.gameObject.SetActive(true);
		mAnimationCall.PlayAnimation("start_out");
		mGuideIndex							= _state;
		// _state is 1-based, from 1 to 5, so 3 shows index 2 on both sides. Pages are hidden only
		// when the guide closes.
		mLeftList[mGuideIndex - 1].gameObject.SetActive(true);
		mRightList[mGuideIndex - 1].gameObject.SetActive(true);
		mUnit.SetCanOperation(false);
	}

	public override void OnShow()
	{
		mRoot.SetActive(true);
	}

	public override void OnHide()
	{
		mRoot.SetActive(false);
	}
	public override void Create(GameObject _root)
	{
		base.Create(_root);
		Init();
	  EventInterface.RegistEventListener(this);
	}
	
	public override void Destory()
	{
		base.Destory();
	  EventInterface.UnRegistEventListener(this);

		mGlobaldata							= null;
		mUnit						= null;
		mUICamera							= null;
	}	

	public override void Update()
	{
		base.Update();
	}
}
