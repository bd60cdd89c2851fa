/*
 * Moves the 2D camera root on each fixed frame. In run mode 1 the camera either advances at a
 * constant speed while easing its Y toward the tracked object within vertical limits, or eases on
 * both axes toward a follow object. It then passes the frame's displacement to the far-space
 * manager, lets the section manager spawn or drop map sections, checks whether a player has fallen
 * behind the left edge, and updates the guide, zoom and border lines. Initialize must run first,
 * then Start to fetch the map's managers, then CreatePre to bind the player pair before movement
 * begins. Speed boosts add an extra value that a one-shot timer clears.
 */
using UnityEngine;

public class MHCameraMove : ModuleHandlerBase 
{
	private MHGlobalData mGlobalData;

    //运算需求的属性-------------------------------------
    public GameObject mCameraRoot;
	private tk2dCamera mMainCamera;
	private tk2dCamera mFarCamera;

    //单例对象
	private MHUnit mUnit;				//角色句柄
    private MHMap mMap;                 //地图句柄
    private SpritePair mPair;			//人物对象1，摄像机主要跟踪的对象
    private FarSpaceMgr mFarSpaceMgr;   //远景系统
    private SectionMgr mSectionMgr;     //物流车系统

    //地图运动，状态机
	public int mRunMode;                //1运行状态；0停止状态；2后处理状态
	public const int s_MoveMode_PlayerMove = 2;
	public CameraMoveType mCameraMoveType; //移动方式

    /// <summary>
    /// 摄像机的状态
    /// 
    /// 跟踪地形，前坐标位置
    /// </summary>
    protected float mNearAnchor;                    //近景点偏移
    /// <summary>
    /// Set in Initialize to a quarter of the screen width; used as the guide offset when the anchor
    /// is far, and by GetFarAnchorPos.
    /// </summary>
    protected float mFarAnchor;                     //远景点偏移
    /// <summary>
    /// Distance the screen guide sits to the left of the camera root's X; SetCameraAnchor picks
    /// either the near or the far offset.
    /// </summary>
    protected float mTargetAnchor;                  //目标偏移
    /// <summary>
    /// In follow mode this is added to the follow object's X, so the camera settles this far ahead
    /// of that object.
    /// </summary>
    protected float mSplineAnchor;                  //分数管偏移
    protected float mCameraSpeed;                   //摄像机运动速度
    /// <summary>
    /// Added to mCameraSpeed in CurrentSpeed while a boost runs; TimeTickEvent sets it back to 0.
    /// </summary>
    public float mSpeedUpValue;                     //加速数据
    //跟随运动


    protected GameObject mUDFollowObj;              //跟随Object
    //控制Y轴系数
    protected float mLimiteMove;                    //Y轴可运动列表
    /// <summary>
    /// The self-moving camera's Y is clamped to ±(mLimiteMove − mCameraLitMove), so this value
    /// narrows the camera's vertical travel inside the play limit.
    /// </summary>
    protected float mCameraLitMove;                 //y轴运动刷新判定
    public GameObject mScreenGuide;                 //屏幕指引
    protected bool mIsBossLimiteMode;               //Boss战斗状态
    /// <summary>
    /// Y of the upper border line; the lower line uses the negative of it.
    /// </summary>
    protected float mLimiteRadiu;                   //临近地图区实时屏幕高度

    /// <summary>
    /// One-shot boost timer; Update advances it only in run mode 1.
    /// </summary>
    protected TimeTick mSpeedTimeTick = new TimeTick(); //速度计时器
    /// <summary>
    /// UpdateZoom eases both cameras toward this factor each frame instead of jumping to it.
    /// </summary>
    protected float mZoomTarget = 1;                    //镜头缩放目标
    /// <summary>
    /// 设置边界
    /// </summary>
    protected GameObject mBorderLine_Up;            //边界上的组装体
    protected GameObject mBorderLine_Down;          //边界下的组装体
    public float Speed { get { return mCameraSpeed; } }
    public Vector3 CameraPos { get { return mCameraRoot.transform.position; } set { mCameraRoot.transform.position = value; } }
	/// <summary>
	/// Horizontal speed the self-moving camera and the far layer actually use: base speed plus any
	/// active boost.
	/// </summary>
	public float CurrentSpeed{ get { return mSpeedUpValue + mCameraSpeed; } }

	/// <summary>
	/// Snaps both cameras back to zoom 1 at once (no easing) and returns the guide to the far
	/// anchor.
	/// </summary>
	public void Reset()
	{
        mZoomTarget = 1;
		mMainCamera.ZoomFactor = 1;
		mFarCamera.ZoomFactor = 1;
        SetCameraAnchor(false);
	}
    public void StartRunMode(int _state)
    {
    	mRunMode = _state;
    }
    /// <summary>
    /// 初始化相机位置
    /// </summary>
    public void CreatePre()
	{	
		// Requires MHUnit to already hold a main player. The pair gets the normal run speed, and
		// the camera switches to self-move tracking the pair's root.
		mPair = mUnit.mainPlayer;
        mPair.mPairMove.SetSpeed(SpeedData.mNormalRunSpeed);
		SetMoveSelf();
	}
    /// <summary>
    /// 设置镜头缩放目标
    /// </summary>
    /// <param name="_target"></param>
    public void SetZoomTarget(float _target)
    {
        // Only stores the target; the zoom changes gradually in UpdateZoom.
        mZoomTarget = _target;
    }
    /// <summary>
    /// 设置镜头锚点
    /// </summary>
    /// <param name="_isNear"></param>
    public void SetCameraAnchor(bool _isNear)
    {
        // true selects the near offset (0.17 of screen width), false the far one (0.25).
        if(_isNear)
        {
            mTargetAnchor = mNearAnchor;
        }
        else
        {
            mTargetAnchor = mFarAnchor;
        }
    }
    /// <summary>
    /// 获取远景锚点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFarAnchorPos()
    {
        // Example: screen width 1000 gives mFarAnchor 250, so a root at x 5000 yields x 4750; Y
        // and Z are kept.
        Vector3 vec = mCameraRoot.transform.position;
        vec.x -= mFarAnchor;
        return vec;
    }
    //设置速度
    public void SetSpeedLevel(int _level, int _diff)
    {
        // SpeedData is updated first, so SetSpriteSpeed reads the new level's sprite speed into
        // the camera speed.
        SpeedData.SetSpeedLevel(_level, _diff);
        SetSpriteSpeed();
    }
     
    public void SetSpriteSpeed()
    {
        mCameraSpeed  = SpeedData.mSpriteSpeed;

    }
    public void SetNormalSpeed()
    {
        mCameraSpeed = SpeedData.mNormalRunSpeed;
    }
    /// <summary>
    /// 加速时间
    /// </summary>
    /// <param name="_time"></param>
    public void SpeedUp(float _time)
    {
        // On a spline the pair's own speed is also set to the spline speed; otherwise only the
        // camera gets the extra speed.
        if (mPair.mPairMove.moveState == ePairMoveState.Spline)
        {
            mSpeedUpValue = SpeedData.mSplineSpeed * 1;
            mPair.mPairMove.SetSpeed(SpeedData.mSplineSpeed);
        }
        else
        {
            mSpeedUpValue = SpeedData.mSpriteSpeed * 1;
        }
        // The timer is set to fire TimeTickEvent once after _time; the pair is flagged as boosted
        // until then.
        mSpeedTimeTick.Init(_time, TimeTickEvent, 1, false);
        mSpeedTimeTick.Start();
        mPair.mIsSpeedUp = true;
    }
    protected void TimeTickEvent(TimeTick _tt)
    {
        // Ends the boost. The camera falls back to mCameraSpeed alone, and a pair still on a
        // spline is given the spline speed.
        mSpeedUpValue = 0;
        //还原速度
        if (mPair.mPairMove.moveState == ePairMoveState.Spline)
        {
            mPair.mPairMove.SetSpeed(SpeedData.mSplineSpeed);
        }
        mPair.mIsSpeedUp = false;
    }

	public void SetMoveSelf()
	{
		mUDFollowObj = mPair.mRoot;
		mCameraMoveType = CameraMoveType.Self;
	}
	public void SetMoveFollow(GameObject _go)
	{
		mUDFollowObj = _go;
		mCameraMoveType = CameraMoveType.Follow;
	}
    /// <summary>
    /// 限制模式是否更改为boss mode
    /// </summary>
    /// <param name="_isBossMode"></param>
    public void SetLimitLineMode(bool _isBossMode)
    {
        // A repeated call with the same mode returns early, so the limits are not recomputed or
        // pushed to the pair again.
        if (mIsBossLimiteMode == _isBossMode)
        {
            return;
        }
        mIsBossLimiteMode = _isBossMode;
        if (mIsBossLimiteMode)
        {
            // Boss mode sets all three values to 47.5% of the screen height. Example: height 640
            // gives 304, so the camera's Y clamp range is [0, 0] and the view stays vertically
            // centred.
            float rad = DisplayTool.mScreenHeight * 0.5f * 0.95f;
            mLimiteMove = rad;
            mCameraLitMove = rad;
            mLimiteRadiu = rad;
        }
        else
        {
            // Normal mode uses the level's limit radius R and 37.5% of the screen height (240 at
            // height 640), so the camera Y range is ±(R − 240).
            mLimiteMove = mGlobalData.mLevelPreData.mLimitRadius;
            mCameraLitMove = DisplayTool.mScreenHeight * 0.5f * 0.75f;
            mLimiteRadiu = mLimiteMove;
        }
        // The pair receives the same limit, so the player's vertical range matches the border
        // lines.
        mPair.mPairMove.SetUpDownLimite(mLimiteMove);
    }
	public void StartToShake()
	{
		// Reuses the camera's CameraShake component or adds one, and stops any running shake and
		// its coroutines so the new shake starts fresh.
		CameraShake shake = mMainCamera.gameObject.GetComponent<CameraShake>();
		if(shake == null)
		{
			shake = mMainCamera.gameObject.AddComponent<CameraShake>();
		}
		shake.StopShake();
        shake.StopAllCoroutines();
		shake.StartShake(20.5f, 2.5f, 22, false);
	}
    
	
    protected void UpdateGuide()
    {
    	Vector3 pos = mCameraRoot.transform.position;
        Vector3 target = mScreenGuide.transform.position;

        // Only X changes: the guide trails the camera root by mTargetAnchor, and its Y and Z stay
        // put.
        float x = pos.x - mTargetAnchor;

        target.x = x;
        mScreenGuide.transform.position = target;
    }
    /// <summary>
    /// 刷新镜头变化效果
    /// </summary>
    protected void UpdateZoom()
    {
        // Each frame covers one eighth of the remaining gap. Example: current 1, target 2 gives
        // 1.125, then about 1.234, closing in geometrically. Both cameras share the value.
        float current = mMainCamera.ZoomFactor;
        float cut = mZoomTarget - current;
        float speed = cut * 0.125f;
        current += speed;
        mMainCamera.ZoomFactor = current;
        mFarCamera.ZoomFactor = current;
    }
    /// <summary>
    /// 玩家死亡刷新
    /// </summary>
    protected void UpdatePlayerDead()
    {
        // A player more than 50 units past the left screen edge kills the pair. Example: width
        // 1000 gives rx 550; with the camera at x 3000, a player at 2440 is 560 behind, so
        // StuckToDead runs.
        float rx = DisplayTool.mScreenWidth * 0.5f + 50;
        Vector3 cPos = mCameraRoot.transform.position;
        Vector3 mPos = mPair.mManPlayer.mRoot.transform.position;
        Vector3 wPos = mPair.mWomanPlayer.mRoot.transform.position;

        // Whichever player lags further behind decides, and mIsDead keeps StuckToDead from being
        // called again.
        float mSpace = Mathf.Max(cPos.x - mPos.x, cPos.x - wPos.x);
        if (mSpace >= rx)
        {
            if (!mPair.mIsDead)
            {
                mPair.StuckToDead();
            }
        }
    }
    /// <summary>
    /// 摄像机跟随更新
    /// 
    /// 1.0 镜头跟随判断
    /// 2.0 镜头跟随运动
    /// 3.0 镜头震动
    /// </summary>
    protected void UpdateCameraMoveFollow()
    {
        //使用用跟随运动
        Vector3 pos = mCameraRoot.transform.position;
        // Both axes move 30% of the way toward the anchor-shifted target each frame. Example: root
        // x 0, target x 100, anchor 170 gives a step of 81. The Z difference is dropped before it
        // reaches the far layer, and pos.z is never changed.
        Vector3 target = mUDFollowObj.transform.position;
        
        target.x += mSplineAnchor;

        Vector3 d = target - pos;
        d = d * 0.3f;
        pos.x += d.x;
        pos.y += d.y;
        d.z = 0;
        mFarSpaceMgr.UpdateCameraMove(d);
        mCameraRoot.transform.position = pos;
    }

    protected void UpdateCameraMoveSelf()
    {
        //使用角色自动运动
        Vector3 pos = mCameraRoot.transform.position;
        // X advances by fixed frame time × CurrentSpeed whatever the tracked object's X is; only Y
        // follows the object.
        float mVx = TimeMgr.fiexeddeltaTime * CurrentSpeed;
        pos.x += mVx;
        Vector3 target = mUDFollowObj.transform.position;
        float dy = target.y - pos.y;
        // Y eases 30% toward the object's Y and is then clamped to the vertical limit.
        float my = dy * 0.3f;
        pos.y += my;
        if (pos.y > mLimiteMove - mCameraLitMove)
        {
            pos.y = mLimiteMove - mCameraLitMove;
        }
        else if (pos.y < -mLimiteMove + mCameraLitMove)
        {
            pos.y = -mLimiteMove + mCameraLitMove;
        }
        //计算远景行为
        Vector3 dd = Vector3.zero;
        dd.x = mVx;
        // The delta is taken against the root's position before it is reassigned, so the far layer
        // gets the clamped step that was actually applied.
        dd.y = pos.y - mCameraRoot.transform.position.y;
        mFarSpaceMgr.UpdateCameraMove(dd);
        mCameraRoot.transform.position = pos;
    }


    /// <summary>
    /// 帧更新
    /// 
    /// 1.0摄像机跟随更新/或者自动定点更新
    /// 2.0地图更新（发射逻辑）
    /// 3.0指引更新
    /// 4.0速度台阶计时器计算
    /// </summary>
    /// <param name="_tt"></param>
	private void Update(TimeTick _tt)
    {
    	//地图运动
    	//--自身寻路
		if(mRunMode == 1)
		{
	        // Run mode 1 does full processing, 2 only scrolls the far layer and refreshes guide
	        // and borders, and any other value (0 after the dead event) skips the frame. Without a
	        // follow object the movement step is skipped, but the rest of mode 1 still runs.
	        if (mUDFollowObj != null)
			{
				//计算地图
				if(mCameraMoveType == CameraMoveType.Self)
				{
					UpdateCameraMoveSelf();
				}
				else
				{
					UpdateCameraMoveFollow();
				}
			}
            //刷新地图逻辑
			mSectionMgr.UpdateCamera();
            //检查玩家行为
            UpdatePlayerDead();
	        //可能要计算自身的行为等（最大，最小Y值，X随人物运动（人物状态））
            if (mScreenGuide != null)
            {
                UpdateGuide();
            }
            UpdateZoom();
            UpdateBorderPosition();
            //计算加速状态计时器
            mSpeedTimeTick.Update();
		}
        //--无寻路
        else if(mRunMode == 2)
        {
            // Mode 2 scrolls the far layer at CurrentSpeed while the camera root stays where it
            // is.
            UpdateFarForState2();
            if (mScreenGuide != null)
            {
                UpdateGuide();
            }
            UpdateBorderPosition();
        }
    }
    /// <summary>
    /// 系统2 的更新
    /// </summary>
    protected void UpdateFarForState2()
    {
        // The far layer gets the same X step the self-moving camera would take, with no vertical
        // change.
        float mVx = TimeMgr.fiexeddeltaTime * CurrentSpeed;
        Vector3 dd = Vector3.zero;
        dd.x = mVx;
        dd.y = 0;
        mFarSpaceMgr.UpdateCameraMove(dd);
    }

    /// <summary>
    /// Event Listen
    /// </summary>
    /// <param name="_fornt"></param>
    [EventMethod(0)]
    protected void PlayerDead(Event_PairState_DeadFront _fornt)
    {
        // Sets run mode 0, which stops all per-frame camera work, including the boost timer.
        mRunMode = 0;
    }

    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        // Update is hooked to the fixed-frame tick, and the event registration lets PlayerDead
        // receive its event.
        TimeInterface.AddFiexFrame(Update);
        EventInterface.RegistEventListener(this);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
		mMap = ToolInterface.GetMoudleHandler<MHMap>();
       
        // Offsets scale with screen width. Example: width 1000 gives near 170, far 250, spline
        // 170; the guide starts at the far offset.
        mNearAnchor = DisplayTool.mScreenWidth * 0.17f;
        mFarAnchor = DisplayTool.mScreenWidth * 0.25f;
        mTargetAnchor = mFarAnchor;
        mSplineAnchor = DisplayTool.mScreenWidth * 0.17f;
        
        mCameraRoot = mGlobalData.mCameraRoot;
        mMainCamera = mGlobalData.mMainCamera;
        mFarCamera = mGlobalData.mFarCamera;

        // The guide is an empty object parented under the map root, positioned only by
        // UpdateGuide.
        mScreenGuide = new GameObject();
        mScreenGuide.SetGameObjectParent(mMap.mMapRoot.transform);
        // Same values as the normal branch of SetLimitLineMode. With mIsBossLimiteMode false, a
        // later SetLimitLineMode(false) returns early without pushing limits to the pair.
        mLimiteMove = mGlobalData.mLevelPreData.mLimitRadius;
        mCameraLitMove = DisplayTool.mScreenHeight * 0.5f * 0.75f;
        mIsBossLimiteMode = false;
        SetNormalSpeed();
    }
	public override void Start()
	{
		base.Start();
        // Update's mode 1 and mode 2 paths call these managers, so Start must run before the run
        // mode is set to 1 or 2.
        mFarSpaceMgr = mMap.FarSpacemgr;
        mSectionMgr = mMap.SecrtionMgr;
        LoadBorderEffect();
	}
	public override void Destory()
	{
		base.Destory();
        // Zoom goes back to 1 and the event listener is removed on teardown.
        mMainCamera.ZoomFactor = 1;
        mFarCamera.ZoomFactor = 1;
        if (mBorderLine_Up != null)
        {
            GameObject.Destroy(mBorderLine_Up);
        }
        if (mBorderLine_Down != null)
        {
            GameObject.Destroy(mBorderLine_Down);
        }
        mBorderLine_Up = null;
		EventInterface.UnRegistEventListener(this);
	}
    /// <summary>
    /// 添加两边特效
    /// </summary>
    protected void LoadBorderEffect()
    {
        // The lower line is a clone of the upper effect. Both are parked at (1000, 5000, 600)
        // until UpdateBorderPosition moves them.
        mBorderLine_Up = mGlobalData.mEftFactory.GetEffect(eEffectType.Border_Line,Vector3.zero);
        mBorderLine_Down = Object.Instantiate(mBorderLine_Up) as GameObject;
        mBorderLine_Up.transform.position = new Vector3(1000, 5000, 600);
        mBorderLine_Down.transform.position = new Vector3(1000, 5000, 600);

        // Border height starts at the level's limit radius; SetLimitLineMode changes it later.
        mLimiteRadiu = mGlobalData.mLevelPreData.mLimitRadius;
    }
    protected void UpdateBorderPosition()
    {
        // Each border's X follows the camera root and its Y is ±mLimiteRadiu; its Z (600 from
        // LoadBorderEffect) is kept.
        if (mBorderLine_Up != null)
        {
            Vector3 pos = mBorderLine_Up.transform.position;
            pos.x = mCameraRoot.transform.position.x;
            pos.y = mLimiteRadiu;
            mBorderLine_Up.transform.position = pos;
        }
        if (mBorderLine_Down != null)
        {
            Vector3 pos = mBorderLine_Down.transform.position;
            pos.x = mCameraRoot.transform.position.x;
            pos.y = -mLimiteRadiu;
            mBorderLine_Down.transform.position = pos;
        }
    }
  
}
