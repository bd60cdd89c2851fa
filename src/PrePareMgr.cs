/*
 * Builds and runs the preparation scene. Init copies the ship prefab under the global display root
 * and creates four pages: crown (0), chest (1), skill (2) and altar (3). It then wires the UI and
 * opens on the altar page. The arrow buttons and GoToShopPage move the shared camera root between
 * page camera anchors with a tween. Input is locked until the tween ends and the page guide runs.
 * Update must be called each frame to drive the tween, the gold counter and the current page.
 * Destory removes what Init built.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrePareMgr
{
    private MHGlobalData mGlobalData;
    protected PrepareSceneStamp mResStamp = null;
    protected GameObject mVesselRoot = null;
    protected GameObject mShipRoot = null;
    protected List<PreparePageTray> mPrepareList;
    protected GameObject mCameraRoot = null;
    protected Vector3Tween mCameraMove = null;
    /// <summary>
    /// The mID of the current page; mRunPage is the page it selects.
    /// </summary>
    protected int mRunIndex = 0;
    protected PreparePageTray mRunPage= null;
    protected GameObject mPrepareUIRoot = null;
    protected tk2dUILayout mUILayout = null;
    protected tk2dUIItem mLeftBtn = null;
    protected tk2dUIItem mRightBtn = null;
    protected GameObject mGuideRoot = null;
    protected tk2dTextMesh mGlodText = null;
    protected UI_SecondPanel mSecondPanel = null;
    protected Tk2DTextDynamicTray mGlodTween = null;
    protected GameObject mGroudObj = null;
    /// <summary>
    /// False while a camera tween is running, so button presses and shop jumps are ignored until it
    /// ends.
    /// </summary>
    protected bool mCanCameraMove = false;
    public GameObject mPurchaseRoot = null;
    protected PreparePageCrown mCrownPage = null;
    protected GuideAnimator mGuideAnimator = null;
    /// <summary>
    /// The order matters: CreateStage builds the page list, and CreateUI creates the buttons and
    /// gold tween that SetFirstData uses.
    /// </summary>
    public void Init(PrepareSceneStamp _stamp)
    {
        mResStamp = _stamp;
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mVesselRoot = new GameObject();
        mVesselRoot.name = "Prepare";
        mCameraRoot = mGlobalData.mCameraRoot;
        mCameraMove = new Vector3Tween();

        ToolsEx.SetGameObjectParent(mVesselRoot, mGlobalData.mDisplayRoot.transform);
        mShipRoot = GameObject.Instantiate(mResStamp.mShipBody) as GameObject; 
        mShipRoot.SetActive(true);
        mShipRoot.transform.parent = mVesselRoot.transform;
        mShipRoot.transform.position = Vector3.zero;
        // Pushes the ship back in depth under its parent.
        mShipRoot.transform.localPosition = new Vector3(0,0,300);
        mCanCameraMove = true;
        CreateStage();
        CreateUI();
        SetFirstData();
        InitBack();
    }

    /// <summary>
    /// The ground sits under the far camera, not the display root, at local depth 1999 and scaled
    /// up by 5%.
    /// </summary>
    protected void InitBack()
    {
        tk2dCamera mFarCamera = mGlobalData.mFarCamera;
        mGroudObj = GameObject.Instantiate(mResStamp.mGround) as GameObject;
        ToolsEx.SetGameObjectParent(mGroudObj, mFarCamera.transform);
        mGroudObj.transform.localPosition = new Vector3(0, 0, 1999.0f);
        mGroudObj.transform.localScale = new Vector3(1.05f, 1.05f, 1);
    }

    protected void ClearBack()
    {
        GameObject.Destroy(mGroudObj);
    }

    public void StartSecondPanelShow(eSecondPanelType _type,  SelectHandlerDelegate _selectHandler, eStringType _stringType)
    {
        mSecondPanel.StartToShow(_type, _selectHandler,_stringType);
    }

    public void SmokeEndEvent()
    {
        HandleGuide();
    }

    private void HandleGuide()
    {
        // Runs the guide of the current page, after the loading smoke ends and after each camera
        // move.
        mRunPage.mHander.HandleGuide(mGuideAnimator);
    }

    public void StartGameAndPrepare()
    {
        for (int i = 0; i < mPrepareList.Count; i++)
            mPrepareList[i].mHander.GameStart();
    }

    protected void SetFirstData()
    {
        // Starts on the altar page, which is last, so CheckLRBtnShow hides the right arrow at
        // first.
        mRunIndex = 3;
        mRunPage = GetPreparePage(mRunIndex);
        SetCameraPos(mRunPage.mCameraPos.transform.position);
        mRunPage.mHander.Active();
        CheckLRBtnShow();
        mGlodTween.ForceSet(mGlobalData.mGameControlData.mSunBadge);
        SetGlodColor();
    }

    /// <summary>
    /// Moves only x and y, so the camera root keeps its own depth.
    /// </summary>
    protected void SetCameraPos(Vector3 _pos)
    {
        Vector3 mTemp = mCameraRoot.transform.position;
        mTemp.x = _pos.x;
        mTemp.y = _pos.y;
        mCameraRoot.transform.position = mTemp;
    }

    /// <summary>
    /// Each page pairs a handler with a camera anchor under the ship's CameraPos and an interaction
    /// node under its Interaction child, matched by name.
    /// </summary>
    protected void CreateStage()
    {
        GameObject mCameraPos = ToolsEx.FindScriptInChild<Transform>(mShipRoot, "CameraPos").gameObject;
        GameObject mInteractionPos = ToolsEx.FindScriptInChild<Transform>(mShipRoot, "Interaction").gameObject;

        mPrepareList = new List<PreparePageTray>();
        //crown
        PreparePageTray mWeaponPrepare = new PreparePageTray();
        mWeaponPrepare.mID = 0;
        mWeaponPrepare.mStageenum = ePrepareStage.CrownStage;
        // Kept in its own field so GoToShopPage can set its store flag.
        mCrownPage = new PreparePageCrown();
        mWeaponPrepare.mHander = mCrownPage;
        mWeaponPrepare.mHander.mStageenum = mWeaponPrepare.mStageenum;
        mWeaponPrepare.mCameraPos = ToolsEx.FindScriptInChild<Transform>(mCameraPos, "CrownScene").gameObject;
        mWeaponPrepare.mHander.Init(ToolsEx.FindScriptInChild<Transform>(mInteractionPos, "CrownStage").gameObject, mResStamp);
        mPrepareList.Add(mWeaponPrepare);
        //chest
        PreparePageTray mChestPrepare = new PreparePageTray();
        mChestPrepare.mID = 1;
        mChestPrepare.mStageenum = ePrepareStage.ChestStage;
        mChestPrepare.mHander = new PreparePageChest();
        mChestPrepare.mHander.mStageenum = mChestPrepare.mStageenum;
        mChestPrepare.mCameraPos = ToolsEx.FindScriptInChild<Transform>(mCameraPos, "ChestScene").gameObject;
        mChestPrepare.mHander.Init(ToolsEx.FindScriptInChild<Transform>(mInteractionPos, "ChestsStage").gameObject, mResStamp);
        mPrepareList.Add(mChestPrepare);
        //skill
        PreparePageTray mSkillPrepare = new PreparePageTray();
        mSkillPrepare.mID = 2;
        mSkillPrepare.mStageenum = ePrepareStage.SkillStage;
        mSkillPrepare.mHander = new PreparePageSkill();
        mSkillPrepare.mHander.mStageenum = mSkillPrepare.mStageenum;
        mSkillPrepare.mCameraPos = ToolsEx.FindScriptInChild<Transform>(mCameraPos, "SkillScene").gameObject;
        mSkillPrepare.mHander.Init(ToolsEx.FindScriptInChild<Transform>(mInteractionPos, "SkillStage").gameObject, mResStamp);
        mPrepareList.Add(mSkillPrepare);

        // The altar page, with the highest mID.
        PreparePageTray mDrawRoad = new PreparePageTray();
        mDrawRoad.mID = 3;
        mDrawRoad.mStageenum = ePrepareStage.AltarStage;
        mDrawRoad.mHander = new PreparePageAltar();
        mDrawRoad.mHander.mStageenum = mDrawRoad.mStageenum;
        mDrawRoad.mCameraPos = ToolsEx.FindScriptInChild<Transform>(mCameraPos, "AltarScene").gameObject;
        mDrawRoad.mHander.Init(ToolsEx.FindScriptInChild<Transform>(mInteractionPos, "AltarStage").gameObject, mResStamp);
        mPrepareList.Add(mDrawRoad);

    }

    public void OpenArea()
    {
        for (int i = 0; i < mPrepareList.Count; i++)
             mPrepareList[i].mHander.OpenArea();
    }

    protected void CreateUI()
    {
        // The prepare UI lives under the shared UI camera and is only shown or hidden here, never
        // destroyed.
        mPrepareUIRoot = ToolsEx.FindScriptInChild<Transform>(mGlobalData.mUICamera.gameObject, "UI_Prepare_OP").gameObject;
        mUILayout = mPrepareUIRoot.GetComponent<tk2dUILayout>();
        mLeftBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mPrepareUIRoot, "PrePare_leftMove");
        mRightBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mPrepareUIRoot, "PrePare_RightMove");
        mGlodText = ToolsEx.FindScriptInChild<tk2dTextMesh>(mPrepareUIRoot, "GlodText");
        mPurchaseRoot = ToolsEx.FindScriptInChild<Transform>(mPrepareUIRoot, "PurchaseRoot").gameObject;
        mPurchaseRoot.SetActive(false);
        mGlodTween = new Tk2DTextDynamicTray();
        mGlodTween.Init(mGlodText);
        mPrepareUIRoot.gameObject.SetActive(true);
        GameObject mSecondPanelObj = ToolsEx.FindScriptInChild<Transform>(mPrepareUIRoot, "SecondPanel").gameObject;
        mSecondPanel = new UI_SecondPanel();
        mSecondPanel.Init(mSecondPanelObj);
        SetLayoutWidth(DisplayTool.mPiexlScale);
        // Matched by the unsubscribes in Destory.
        mLeftBtn.OnClick += BtnLeftMoveEvent;
        mRightBtn.OnClick += BtnRightMoveEvent;
        mGuideRoot = ToolsEx.FindScriptInChild<Transform>(mGlobalData.mUICamera.gameObject, "GuideRoot").gameObject;
        mGuideRoot.SetActive(false);
        mGuideAnimator = new GuideAnimator();
        mGuideAnimator.Init(mGuideRoot);
    }

    /// <summary>
    /// The counter animates to the new total; the second argument is not used here.
    /// </summary>
    public void SetSunBadge(int _all, int _add)
    {
        mGlodTween.StartShowValue(_all);
        SetGlodColor();
    }

    protected void SetGlodColor()
    {
        // Red shows the tween's value is above the skill-derived limit mMaxSunBadge, e.g. 10500
        // against the default 10000.
        if (mGlodTween.value > mGlobalData.mGameControlData.mMaxSunBadge)
        {
           
            mGlodTween.SetColor(Color.red);
        }
        else
        {

            mGlodTween.SetColor(Color.white);
        }
    }

    /// <summary>
    /// Removes the click handlers so a later Init doesn't subscribe twice. Destroying the vessel
    /// root also removes the ship and the page nodes under it.
    /// </summary>
    public void Destory()
    {
        ClearBack();
        mPrepareUIRoot.gameObject.SetActive(false);
        mLeftBtn.OnClick -= BtnLeftMoveEvent;
        mRightBtn.OnClick -= BtnRightMoveEvent;
        GameObject.Destroy(mVesselRoot);
        mVesselRoot = null;
        mGlobalData = null;
        mResStamp = null;
        mCameraRoot = null;
        mPrepareUIRoot = null;
        mUILayout = null;
        mLeftBtn = null;
        mRightBtn = null;
    }
    /// <summary>
    /// Jumps straight to the crown page with its store flag set before Active runs, using the same
    /// tween and input lock as the arrows.
    /// </summary>
    public void GoToShopPage()
    {
         if (mCanCameraMove == false)
            return;
        mRunIndex = 0;
        mRunPage.mHander.Sleep();
        mCrownPage.mIsOpenStore = true;
        mRunPage = GetPreparePage(mRunIndex);
        mRunPage.mHander.Active();
        CheckLRBtnShow();
        mCameraMove.Start(mCameraRoot.transform.position, mRunPage.mCameraPos.transform.position, 0.5f, new Event_Vector3Tween(UpdateCameraPos), EaseType.easeInOutBack);
        mCanCameraMove = false;
    }

    protected void BtnLeftMoveEvent()
    {
        MoveToNextPage(-1);
      
    }
    protected void BtnRightMoveEvent()
    {
        MoveToNextPage(1);
    }

    public void StartShake()
    {
        Animation mWarn = ToolsEx.FindScriptInChild<Animation>(mPrepareUIRoot, "UI_OwnGlodShow");
        mWarn.Play("qianban_shake");
    }

    public void Update()
    {
        if (mCameraMove != null)
            mCameraMove.Update();
        if (mGlodTween != null)
            mGlodTween.Update();
        if (mRunPage != null)
            mRunPage.mHander.Update();
    }

    /// <summary>
    /// Looks pages up by mID, not list position; returns null when no page has that id.
    /// </summary>
    protected PreparePageTray GetPreparePage(int _Index)
    {
        for (int i = 0; i < mPrepareList.Count; i++)
        {
            if (mPrepareList[i].mID == _Index)
                return mPrepareList[i];
        }
        return null;
    }

    /// <summary>
    /// Widens the layout about its centre by _beilu and keeps the height. For example, x bounds
    /// from -100 to 100 with 1.2 become -120 to 120. Both corners take the minimum z.
    /// </summary>
    public void SetLayoutWidth(float _beilu)
    {
        if (mUILayout == null)
            return;
        Vector3 mMinBonus = mUILayout.GetMinBounds();
        Vector3 mMaxBonus = mUILayout.GetMaxBounds();
        Vector3 mCenterPo = (mMinBonus + mMaxBonus) * 0.5f;
        float mA = mMaxBonus.x - mMinBonus.x;
        float mB = mMaxBonus.y - mMinBonus.y;
        Vector3 mMinPos = new Vector3(mCenterPo.x - mA * 0.5f * _beilu, mCenterPo.y - mB * 0.5f, mMinBonus.z);
        Vector3 mMaxPos = new Vector3(mCenterPo.x + mA * 0.5f *_beilu, mCenterPo.y + mB * 0.5f, mMinBonus.z);
        mUILayout.SetBounds(mMinPos, mMaxPos);
    }

    /// <summary>
    /// Both arrows are shown first, then hidden at an end: left on index 0, right on the last
    /// index.
    /// </summary>
    protected void CheckLRBtnShow()
    {
        mLeftBtn.gameObject.SetActive(true);
        mRightBtn.gameObject.SetActive(true);
        if (mRunIndex == 0)
        {
            mLeftBtn.gameObject.SetActive(false);
        }
        if (mRunIndex == mPrepareList.Count-1)
        {
           mRightBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The new index is kept in range, and a move that clamps to the current page does nothing.
    /// From 3, a step of +1 clamps back to 3 and returns; from 0, a step of -1 stays at 0.
    /// </summary>
    protected void MoveToNextPage(int _Page)
    {
        if (mCanCameraMove == false)
            return;
        int mNewRunIndex = mRunIndex;
        mNewRunIndex += _Page;
        if (mNewRunIndex <= 0)
            mNewRunIndex = 0;
        if (mNewRunIndex >= mPrepareList.Count - 1)
            mNewRunIndex = mPrepareList.Count - 1;
        if (mNewRunIndex == mRunIndex)
            return;

        mRunIndex = mNewRunIndex;
        // The old page sleeps before the new one is made active.
        mRunPage.mHander.Sleep();
        mRunPage = GetPreparePage(mRunIndex);
        mRunPage.mHander.Active();
        CheckLRBtnShow();
        mCameraMove.Start(mCameraRoot.transform.position, mRunPage.mCameraPos.transform.position, 0.5f, new Event_Vector3Tween(UpdateCameraPos), EaseType.easeInOutBack);
        mCanCameraMove = false;
    }
    /// <summary>
    /// Called by the tween on each step; only the final step unlocks input and starts the page
    /// guide.
    /// </summary>
    protected void UpdateCameraPos(Vector3 _value, bool isDone)
    {
        SetCameraPos(_value);
        if (isDone)
        {
            mCanCameraMove = true;
            HandleGuide();
        }
    }
}
/// <summary>
/// One page of the preparation scene: its id, stage, camera anchor and handler.
/// </summary>
public class PreparePageTray
{
    public int mID;
    public ePrepareStage mStageenum;
    public GameObject mCameraPos;
    public PreparePagebase mHander;
    public PreparePageTray()
    {

    }
}
