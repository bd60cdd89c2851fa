/*
 * Turns raw touches into global input events every frame. Each touch is sorted into a screen zone.
 * Zone 0 drives a press/release mouse event, and the other zone drives up/down control, either
 * through fixed up/down buttons (op type 0) or through a slider placed where the finger first
 * lands (op type 1). Init fixes the op type at 1, so the slider and half-screen zones are the live
 * path. Finger phases in mMoveFinger and mClickFinger persist across frames, and release events
 * are sent on the first frame with no touch left in a zone. Polling happens only while the root is
 * active and SetShowMode(true) was called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Game_OP : UIEntity
{

	/// <summary>
	/// Pairs an index with a finger handler. FindAndClearSlots clears the first slot that holds a
	/// given handler.
	/// </summary>
	public class IndexSlot
	{
		public int			Index;
		public MyFingerHandler		mHandler;
	}

	MHGlobalData		mGlobaldata;
	tk2dCamera 		mUICamera;

	public GameObject			 	mLDGame;		//区域根结点
	protected MyVirtualButton mUpBtn;
	protected MyVirtualButton mDownBtn;

	Vector2							mRootScreenPoint;

	Rect 							mMoveRect;

	protected MyFingerHandler 		mMoveFinger;		//移动操作
	protected MyFingerHandler 		mClickFinger;		//点击操作
	protected tk2dButton 		mBtn;
	protected Vector2 			mLastFingerMovePos;
	protected Vector2			mAnchorFingerPos;
	protected int 				mMoveUpDown;
	protected int 				mOpType;

	protected GameObject			mSlideGame;
	protected GameObject			mSlider_btn;
	protected float mMaxSliderRange;

	protected float mScreenHalfX;

	/// <summary>
	/// The constructor adds two empty slots.
	/// </summary>
	protected List<IndexSlot> mSlotList						= new List<IndexSlot>();

	protected bool mCanShowOpRoot							= false;	
	
	public UI_Game_OP() : base(eUIType.Game_OP)
	{
		mMoveFinger				= new MyFingerHandler();
		mClickFinger			= new MyFingerHandler();
		mSlotList.Add(new IndexSlot());
		mSlotList.Add(new IndexSlot());

		//多点按键
		Input.multiTouchEnabled		= true;
	}

	private void Init()
	{
		mGlobaldata			= ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		mUICamera				= mGlobaldata.mUICamera;

		mLDGame				= ToolsEx.FindScriptInChild<Transform>(mRoot,"LD").gameObject;
		mUpBtn				= ToolsEx.FindScriptInChild<MyVirtualButton>(mRoot,"UpBtn");
		mDownBtn				= ToolsEx.FindScriptInChild<MyVirtualButton>(mRoot,"DownBtn");

		mSlideGame			= ToolsEx.FindScriptInChild<Transform>(mRoot,"Slide").gameObject;
		mSlider_btn			= ToolsEx.FindScriptInChild<Transform>(mSlideGame,"Slider_btn").gameObject;

		GameObject mMaxSlider_pos = ToolsEx.FindScriptInChild<Transform>(mSlideGame,"LimitPos").gameObject;
		mMaxSliderRange	= mMaxSlider_pos.transform.localPosition.y;

		mSlideGame.SetActive(false);

		// Screen position of the LD root, used as the centre of mMoveRect.
		Vector3 	pos3		= mUICamera.ScreenCamera.WorldToScreenPoint(mLDGame.transform.position);

		mMoveRect			=  new Rect();
		BoxCollider2D mBoxCollider	= mUpBtn.mCollider as BoxCollider2D;
        // The rect is 2.5 collider widths by 4.5 collider heights, scaled for display and button
        // scale. For example, with a collider 40 wide and both scales at 1, the rect is 100 wide
        // and spans pos3.x - 50 to pos3.x + 50.
        float	width	= mBoxCollider.size.x * 2.5f * DisplayTool.mWidthScale  * mUpBtn.transform.localScale.x;;
        float	height	= mBoxCollider.size.y * 4.5f * DisplayTool.mHeightScale * mUpBtn.transform.localScale.y;;
		float xx				= pos3.x - width * 0.5f;
		float yy				= pos3.y - height * 0.5f;
		mMoveRect.Set(xx,yy,width,height);

		// Op type 1 uses the slider, so the LD button group is hidden from the start.
		mOpType				= 1;

		// The x value that splits left and right zones in GetPointZone when the op type is 1.
		mScreenHalfX			= DisplayTool.mPreviewWidth * 0.5f;

		if (mOpType == 1)
		{
			mLDGame.SetActive(false);
		}
	}

	public void SetShowMode(bool _mode)
	{
		mCanShowOpRoot	= _mode;
		// Turning the mode off resets direction, hides the slider, releases both buttons and
		// broadcasts state 0, so listeners see a release even while a finger is still down.
		if (!mCanShowOpRoot)
		{
			mMoveUpDown		= -1;
			mSlideGame.SetActive(false);
			mUpBtn.SetBtnUp();
			mDownBtn.SetBtnUp();
			EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 0,mUD = 0});
		}
	}

	protected void UpdateOP()
	{
		if (!mCanShowOpRoot)
		{
			return;
		}
		// These flags record whether any touch landed in each zone this frame. The checks after
		// the loop use them to detect a release.
		bool notNoneTouch		= false;
		bool hasClick			= false;
		Touch[] fingers			= Input.touches;
		// Every touch is processed, so two touches in the same zone both call its handler. The
		// handlers only initialise on the first one, while the phase is None.
		foreach (Touch item in fingers)
		{
			Vector2 finger_pos		= item.position;
			int zone				= GetPointZone(finger_pos);
			if (zone == 0)
			{
				HitClickFinger(finger_pos,null);
				hasClick			= true;
			}
			else
			{
				if (mOpType == 0)
				{
					HitOrgMoveFinger(finger_pos,null);
				}
				else
				{
					HitSliderFinger(finger_pos,null);
				}
				notNoneTouch			= true;
			}
		}
		// A click counts as released only when no touch was in zone 0 this frame. Resetting the
		// phase to None makes the Up event fire once.
		if (mClickFinger.mPhase != MyFingerPhase.None && !hasClick)
		{
			mClickFinger.mIndex		= -1;
			mClickFinger.mPhase		= MyFingerPhase.None;
			EventInterface.BroadCastEventGlobal(new GEvent_OP_Mouse(){mDir = eDirect.UP});
		}
		// The move finger is released when no touch was in the move zone. The reset path depends
		// on the op type.
		if (mMoveFinger.mPhase != MyFingerPhase.None && !notNoneTouch)
		{
			mMoveFinger.mIndex		= -1;
			mMoveFinger.mPhase		= MyFingerPhase.None;
			if (mOpType == 0)
			{
				OrgHitBtnNone();
			}
			else
			{
				HitBtnNone();
			}
		}
	}

	void FindAndClearSlots(MyFingerHandler _finger)
	{
		for (int i = 0; i < mSlotList.Count; ++i) 
		{
			if (mSlotList[i].mHandler != null && mSlotList[i].mHandler == _finger) 
			{
				mSlotList[i].mHandler			= null;
                break;
            }
		}
	}

	void HitClickFinger(Vector2 _point,FingerGestures.Finger _finger)
	{
		// The Down event fires only on the transition from None, not on every frame the finger
		// stays down.
		if (mClickFinger.mPhase == MyFingerPhase.None)
		{
			mClickFinger.mPhase			= MyFingerPhase.Stationary;
			EventInterface.BroadCastEventGlobal(new GEvent_OP_Mouse(){mDir = eDirect.Down});
		}
	}

	/// <summary>
	/// Relative swipe control. A movement of more than 5 units since the last point sets the
	/// direction by the sign of its vertical part, and the LD group jumps to the finger whenever
	/// the direction changes.
	/// </summary>
	void MoveFingerHandler(Vector2 _point,FingerGestures.Finger _finger)
	{
		if (mMoveFinger.mPhase == MyFingerPhase.None)
		{
			mMoveFinger.mPhase			= MyFingerPhase.Stationary;
			mLastFingerMovePos			= _point;
			mAnchorFingerPos				= _point;
			mMoveUpDown				= -1;
			mLDGame.SetActive(false);
		}
		// For example, moving from (100,100) to (100,108) gives a distance of 8, which is over 5.
		// The y change of 8 is over 1, so the direction becomes up (0).
		var dis					= Vector2.Distance(mLastFingerMovePos,_point);
		bool changeDir			= false;
		if (dis > 5f)
		{
			Vector2 len				= _point - mLastFingerMovePos;
			if (len.y > 1f)
			{
				if (mMoveUpDown != 0)
				{
					mAnchorFingerPos			= _point;
					mLDGame.SetActive(true);
					mUpBtn.gameObject.SetActive(true);
					mDownBtn.gameObject.SetActive(false);
					mLDGame.transform.localPosition	= new Vector3(mAnchorFingerPos.x,mAnchorFingerPos.y,0);
				}
				mMoveUpDown				= 0;
			}
			else if (len.y < -1f)
			{
				if (mMoveUpDown != 1)
				{
					mAnchorFingerPos			= _point;
					mLDGame.SetActive(true);
					mUpBtn.gameObject.SetActive(false);
					mDownBtn.gameObject.SetActive(true);
					mLDGame.transform.localPosition	= new Vector3(mAnchorFingerPos.x,mAnchorFingerPos.y,0);
				}
				mMoveUpDown				= 1;
			}
		}
		mLastFingerMovePos			= _point;

		// While a direction is set, every call rebroadcasts mState 1, not only on a change.
		if (mMoveUpDown == 0)
		{
			changeDir			= true;
			mUpBtn.SetBtnDowm();
			mDownBtn.SetBtnUp();
		}
		else if (mMoveUpDown == 1)
		{
			changeDir			= true;
			mDownBtn.SetBtnDowm();
			mUpBtn.SetBtnUp();
		}
		if (changeDir)
		{
			EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 1,mUD = mMoveUpDown});
		}
	}

	/// <summary>
	/// Absolute button control. The world point 10 units along the touch ray is compared with the
	/// LD position, and an event is sent only when the matching button was not already pressed
	/// (state 0).
	/// </summary>
	void HitOrgMoveFinger(Vector2 _point,FingerGestures.Finger _finger)
	{
		Vector3 	point3		= new Vector3(_point.x, _point.y, 0f);

		Ray 			mRay		= mUICamera.ScreenCamera.ScreenPointToRay(point3);

		if (mMoveFinger.mPhase == MyFingerPhase.None)
		{
			mLDGame.SetActive(true);
			mMoveFinger.mPhase=MyFingerPhase.Stationary;
		}
		var point			= mRay.GetPoint(10f);
		bool changeDir				= false;
		if (point.y > mLDGame.transform.position.y)
		{
			if (mUpBtn.state == 0)
			{
				changeDir			= true;
				mMoveUpDown			= 0;
				mUpBtn.SetBtnDowm();
				mDownBtn.SetBtnUp();
			}
		}
		else if(point.y < mLDGame.transform.position.y)
		{
			if (mDownBtn.state == 0)
			{
				changeDir			= true;
				mMoveUpDown			= 1;
				mDownBtn.SetBtnDowm();
				mUpBtn.SetBtnUp();
			}
		}
		if (changeDir)
		{
			EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 1,mUD = mMoveUpDown});
		}
	}

	void HitSliderFinger(Vector2 _point,FingerGestures.Finger _finger)
	{
		Vector3 	point3		= new Vector3(_point.x, _point.y, 0f);
		
		Ray 			mRay		= mUICamera.ScreenCamera.ScreenPointToRay(point3);

		//第一次手指点下的时候设定抛物线的位置 并且这个位置不会再移动
		if (mMoveFinger.mPhase == MyFingerPhase.None)
		{
			// Moving is set here so the block below runs in this same call. The slider takes the
			// touch's world x and y but keeps its own z.
			mMoveFinger.mPhase	= MyFingerPhase.Moving;

			Vector3 bothSidePos 					= mRay.GetPoint(10f);
			Vector3 edmpPos 							= mSlideGame.transform.position;
			edmpPos.x								= bothSidePos.x;
			edmpPos.y								= bothSidePos.y;
			mSlideGame.transform.position			= edmpPos;
			mSlideGame.SetActive(true);

			mMoveUpDown				= -1;
			// Root position saved for the rest of this touch. Later touches are measured against
			// it.
			mMoveFinger.mPoint			= edmpPos; //记录根节点位置
		}

		if (mMoveFinger.mPhase == MyFingerPhase.Moving)
		{
			//算出操作杆的位置 当超出范围时设为最大范围
			Vector2 srcHandlePos	= mMoveFinger.mPoint;
			Vector3 currentOpPos	= mRay.GetPoint(10f);

			// Vertical world offset from the root, clamped to plus or minus mMaxSliderRange, which
			// is read from LimitPos's local y.
			var distance			= currentOpPos.y - srcHandlePos.y;
			

			if (distance > mMaxSliderRange)
			{
				distance			= mMaxSliderRange;
			}
			else if (distance < -mMaxSliderRange)
			{
				distance			= -mMaxSliderRange;
			}
			Vector3 	edmpPos 			= mSlider_btn.transform.localPosition;
			edmpPos.y				= distance;
			mSlider_btn.transform.localPosition	= edmpPos;
			// The rate is signed and doubled, then clamped to -1..1, so full output is reached at
			// half the range. For example, with range 1, an offset of -0.3 gives -0.6, and 0.6
			// gives 1.2, clamped to 1.
			float rate 				= Mathf.Abs(distance) / Mathf.Abs(mMaxSliderRange);
			
			if (distance < 0)
			{
				rate 					= -rate;
			}
			rate					*= 2;
			if (rate > 1)
			{
				rate					= 1;
			}
			if (rate < -1)
			{
				rate					= -1;
			}
			// An mUD of -1 with mValue carries the analog slider value rather than a discrete
			// up/down.
			EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 1,mUD = -1,mValue = rate});
		}
	}

	void HitBtnDown(RaycastHit2D _Hit2d)
	{
		bool changeDir			= false;
		// Which button was hit is decided by comparing collider instance IDs. A hit on another
		// collider changes nothing.
		if (_Hit2d.collider.GetInstanceID() == mUpBtn.mCollider.GetInstanceID())
		{
			if (mUpBtn.state == 0)
			{
				changeDir			= true;
				mMoveUpDown			= 0;
				mUpBtn.SetBtnDowm();
				mDownBtn.SetBtnUp();
			}
		}
		else if(_Hit2d.collider.GetInstanceID() == mDownBtn.mCollider.GetInstanceID())
		{
			if (mDownBtn.state == 0)
			{
				changeDir			= true;
				mMoveUpDown			= 1;
				mDownBtn.SetBtnDowm();
				mUpBtn.SetBtnUp();
			}
		}
		if (changeDir)
		{
			EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 1,mUD = mMoveUpDown});
		}
		return;
	}

	/// <summary>
	/// Release for op type 0: both buttons are set up and state 0 is broadcast.
	/// </summary>
	void OrgHitBtnNone()
	{
		mUpBtn.SetBtnUp();
		mDownBtn.SetBtnUp();
		EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 0,mUD = 0});
	}

	/// <summary>
	///  相对移动时恢复原有状态
	/// </summary>
	void HitBtnNone()
	{
		// Release for op type 1: direction is reset, the slider is hidden and state 0 is
		// broadcast.
		mMoveUpDown				= -1;
		mSlideGame.SetActive(false);
		EventInterface.BroadCastEventGlobal(new GEvent_OP_UD(){mState = 0,mUD = 0});
	}

	/// <summary>
	/// Returns 1 for the move zone and 0 otherwise. Op type 0 uses mMoveRect. Op type 1 uses the
	/// left half of the preview width, so with a width of 1280, x below 640 is zone 1. Any other op
	/// type is always 0.
	/// </summary>
	int GetPointZone(Vector2 _point)
	{
		if (mOpType == 0)
		{
			if (mMoveRect.Contains(_point))
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		else if (mOpType == 1)
		{
			if (_point.x < mScreenHalfX)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		return 0;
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
		// Unregisters from events before the fields are cleared, so no event handler runs against
		// nulled references.
		EventInterface.UnRegistEventListener(this);
		mGlobaldata					= null;
		mUICamera				= null;
		mUpBtn					= null;
		mDownBtn				= null;
		mSlotList.Clear();
		mSlotList				= null;
		mBtn						= null;
		mClickFinger				= null;
		mMoveFinger					= null;
	}

	public override void Update()
	{
		base.Update();
		// Touches are polled only while the root is active in the hierarchy.
		if (mRoot.activeInHierarchy)
		{
			UpdateOP();
		}
	}
}
