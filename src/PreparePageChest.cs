/*
 * Builds the chest page of the prepare screen. Treasure missions are split by mainLev into four
 * tab lists, and the active tab's list is sorted and instantiated as stacked chest bars inside a
 * scrollable area. Tapping a bar whose current condition has id 2000000 opens a buy panel that
 * shows the reward skill and its sun-badge price; confirming spends badges, grants the skill,
 * saves, and refreshes bars and the achievement total. Taps on the scroll area are turned into
 * item clicks by hand, using a press timer, a distance check and a raycast. Init must run first,
 * because the other methods use the references and lists it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreparePageChest : PreparePagebase
{
    protected MHGlobalData mGlobalData;
    protected GameObject mPageRoot;
    //滚动条
    protected tk2dUIScrollableArea mUIScrollBar;
    protected tk2dUIItem mUIScrollBarItem;
    //容器
    protected GameObject mContentObj;
    //成就系统管理器
    protected MissionSystemMgr mMissionSysMgr;
    /// <summary>
    /// Treasure missions bucketed by mainLev 1, 2, 3 and everything else. SetUpConfig fills them
    /// and LoadPage picks one by tab number.
    /// </summary>
    protected List<MissionTray> mLevel1List;
    protected List<MissionTray> mLevel2List;
    protected List<MissionTray> mLevel3List;
    protected List<MissionTray> mCommonList;
    /// <summary>
    /// Tab currently shown. LoadPage returns early for this same value, so a repeat tap does not
    /// rebuild the bars. It starts at 0, so the first LoadPage(1) always builds.
    /// </summary>
    protected int mNowPage;
    /// <summary>
    /// Press timer whose callback, ClickTimePre, clears mCanClick; ticked in Update.
    /// </summary>
    protected TimeTick mPreFixTime;
    /// <summary>
    /// Bars instantiated for the current tab, destroyed and rebuilt on each tab change.
    /// </summary>
    protected List<UI_ChestbarTray> mChestBarList;

    /// <summary>
    /// Highlight effect that LoadPage moves onto the selected tab button.
    /// </summary>
    protected GameObject mEft_Lighter;


    /// <summary>
    /// The four tab buttons in order 1 to 4. LoadPage indexes it with page − 1.
    /// </summary>
    protected List<tk2dUIItem> mLabelList;

    /// <summary>
    /// True while the buy panel is open. ScorllUpEvent ignores releases then, so taps do not reach
    /// bars behind the panel.
    /// </summary>
    protected bool mIsShowBuyScreen;
    /// <summary>
    /// Bar whose mission the buy panel is offering; null while the panel is closed.
    /// </summary>
    protected UI_ChestbarTray mBuyChestBarMission;
    protected GameObject mBuyRoot;
    protected tk2dUIItem mUnlockBuyBtn;
    protected GameObject mGrayBtn;
    protected tk2dUIItem mUnlockBuyBack;
    protected tk2dSprite mIconShow;
    protected tk2dTextMesh mTextGlodIn;
    protected tk2dTextMesh mTextLv;
    protected GameObject mLockRoot;
    protected GameObject mEft_BuyEffect;
    protected tk2dTextMesh mText_Name;
    protected tk2dTextMesh mText_Context;

    /// <summary>
    /// Price in sun badges, copied from the mission config's value1 when the panel opens and
    /// compared again in BuyGlodClick.
    /// </summary>
    protected int mBuyGold;

    protected tk2dTextMesh mTextAchieve;

    /// <summary>
    /// Latched flags, one per achievement tier, so UpdateAchievement reports each tier at most once
    /// while they stay set.
    /// </summary>
    protected bool mSwitch001;
    protected bool mSwitch002;
    protected bool mSwitch003;
    protected bool mSwitch004;

    /// <summary>
    /// Switches to tab _Page. It picks the matching list, sorts it, moves the highlight to the tab
    /// button, destroys the old bars and instantiates one bar per mission. Pages other than 1–3
    /// fall back to mCommonList, but the mLabelList[_Page - 1] lookup needs _Page in 1..4.
    /// </summary>
    protected void LoadPage(int _Page)
    {
        if (mNowPage == _Page)
        {
            return;
        }
        else
        {
            mNowPage = _Page;

            float AdvWidth = 185;
            float mAdvancedWidth = 0;
            List<MissionTray> _NowList = null;
            switch (_Page)
            {
                case 1:
                    _NowList = mLevel1List;
                    break;
                case 2:
                    _NowList = mLevel2List;
                    break;
                case 3:
                    _NowList = mLevel3List;
                    break;
                default:
                    _NowList = mCommonList;
                    break;
            }

            // The sorted result is a new list; the stored tab list keeps its order.
            _NowList = SortChestbarTray(_NowList);

            //特效上下动
            tk2dUIItem uiItem = mLabelList[mNowPage - 1];
            mEft_Lighter.transform.position = uiItem.transform.position;
            // Offsets the highlight by −1 on z from the button position, keeping x and y equal to
            // the button's.
            Vector3 _Vec = mEft_Lighter.transform.position;
            _Vec.z += -1f;
            mEft_Lighter.transform.position = _Vec;
            ClearAndDestoryChestbar();
            for (int i = 0; i < _NowList.Count; i++)
            {
                GameObject _NewInstance = GameObject.Instantiate(mPrepareStamp.mChestStruct) as GameObject;
                ToolsEx.SetGameObjectParent(_NewInstance, mContentObj.transform);
                // Puts bars on the MainUI layer, because ScorllUpEvent only simulates clicks on
                // hits in that layer.
                ToolsEx.SetGameObjectLayer(_NewInstance, LayerMask.NameToLayer("MainUI"));

                // Bars go down from y = 0 in steps of 185: 0, −185, −370, and so on.
                _NewInstance.transform.localPosition = new Vector3(0, mAdvancedWidth, 0);
                UI_ChestbarTray _ChestBar = new UI_ChestbarTray();
                _ChestBar.SetUpChest(_NewInstance, _NowList[i], ChestbarClickEvent);
                mAdvancedWidth -= AdvWidth;
                mChestBarList.Add(_ChestBar);
            }
            // Content length is 185 × (bar count − 2), clamped at 0. With 5 bars it is 555; with 2
            // or fewer there is no scroll range.
            int _TargetWidth = mChestBarList.Count - 2;
            if (_TargetWidth < 0)
            {
                _TargetWidth = 0;
            }
            mUIScrollBar.ContentLength = AdvWidth * _TargetWidth;
        }
    }

    /// <summary>
    /// Returns a new list in group order, keeping input order inside each group. First come
    /// rewarded missions on the 2000000 condition that are already affordable, then those not yet
    /// affordable. Next come rewarded missions on other conditions, then missions with reward ≤ 0,
    /// and last the finished ones (mMissionState &lt; 0). A rewarded, unfinished mission with a
    /// null current condition is logged and left out of the result.
    /// </summary>
    protected List<MissionTray> SortChestbarTray(List<MissionTray> _list)
    {
        int _NowSunBadge = mGlobalData.mGameControlData.mSunBadge;

        //不能购买内容
        List<MissionTray> _NotBuyList = new List<MissionTray>();

        //未完成
        List<MissionTray> _MissionList = new List<MissionTray>();

        //没有达到成就条件
        List<MissionTray> _MissionAchieveList = new List<MissionTray>();

        //非购买条件道具
        List<MissionTray> _NOtBugMission = new List<MissionTray>();

        //已完成
        List<MissionTray> _FinisList = new List<MissionTray>();

        for (int i = 0; i < _list.Count; i++)
        {
            MissionTray _mt = _list[i];

            if (_mt.mMissionState < 0)
            {
                _FinisList.Add(_mt);
            }
            else
            if (_mt.mConfig.reward > 0)
            {
                if (_mt.mCurrectCondition != null)
                {
                    if (_mt.mCurrectCondition.id == 2000000)//财富条件
                    {
                        // Example: value1 300 with 250 badges puts the mission in the
                        // not-yet-affordable group; with 300 badges it goes in the first group.
                        int _buyNumb = (int)_mt.mConfig.value1;
                        if (_NowSunBadge >= _buyNumb)
                        {
                            _NotBuyList.Add(_mt);
                        }
                        else
                        {
                            _MissionAchieveList.Add(_mt);
                        }
                    }
                    else
                    {
                        _NOtBugMission.Add(_mt);
                    }
                }
                else
                {
                    Debug.LogError("条件筛选错误");
                }
            }
            else
            {
                _MissionList.Add(_mt);
            }
        }

        // Appends the remaining groups after the affordable ones, in fixed order. _NotBuyList then
        // holds the whole result.
        for (int i = 0; i < _MissionAchieveList.Count; i++)
        {
            _NotBuyList.Add(_MissionAchieveList[i]);
        }
        _MissionAchieveList.Clear();

        for (int i = 0; i < _NOtBugMission.Count; i++)
        {
            _NotBuyList.Add(_NOtBugMission[i]);
        }
        _NOtBugMission.Clear();

        for (int i = 0; i < _MissionList.Count; i++)
        {
            _NotBuyList.Add(_MissionList[i]);
        }
        _MissionList.Clear();
        for (int i = 0; i < _FinisList.Count; i++)
        {
            _NotBuyList.Add(_FinisList[i]);
        }
        _FinisList.Clear();
        return _NotBuyList;
    }

    /// <summary>
    /// Calls Destory on each bar and empties the list, so LoadPage rebuilds from an empty list.
    /// </summary>
    protected void ClearAndDestoryChestbar()
    {
        for (int j = 0; j < mChestBarList.Count; j++)
        {
            mChestBarList[j].Destory();
        }
        mChestBarList.Clear();
    }

    /// <summary>
    /// Partitions the manager's mTreasureMission into the four tab lists by mainLev. The lists are
    /// created fresh on each call, so calling it again does not duplicate entries.
    /// </summary>
    protected void SetUpConfig()
    {
        mLevel1List = new List<MissionTray>();
        mLevel2List = new List<MissionTray>();
        mLevel3List = new List<MissionTray>();
        mCommonList = new List<MissionTray>();

        List<MissionTray> _AllList = mGlobalData.mMissionSystemMgr.mTreasureMission;

        for (int i = 0; i < _AllList.Count; i++)
        {
            MissionTray _mTray = _AllList[i];
            switch (_mTray.mConfig.mainLev)
            {
                case 1:
                    mLevel1List.Add(_mTray);
                    break;

                case 2:
                    mLevel2List.Add(_mTray);
                    break;

                case 3:
                    mLevel3List.Add(_mTray);
                    break;
                default:
                    mCommonList.Add(_mTray);
                    break;

            }
        }
    }

    /// <summary>
    /// Sums achieve over finished missions and reports a single tier to GameCenterManager with
    /// progress 100. The tier is chosen by the total: below 200 none, 200–499 tier 1001, 500–999
    /// tier 1002, 1000–1999 tier 1003, 2000 or more tier 1004. For example, a total of 750 reports
    /// only 1002; lower tiers are not reported in that call. The total is then shown in
    /// mTextAchieve.
    /// </summary>
    protected void UpdateAchievement()
    {
        int _NowAchieve = 0;
        List<MissionTray> _AllList = mGlobalData.mMissionSystemMgr.mTreasureMission;
        for (int i = 0; i < _AllList.Count; i++)
        {
            MissionTray _mTray = _AllList[i];
            if (_mTray.mMissionState < 0)
            {

                int _Ach = _mTray.mConfig.achieve;
                _NowAchieve += _Ach;
            }
        }

        if (_NowAchieve < 200)
        {

        }
        else
        if (_NowAchieve < 500)
        {
            if (!mSwitch001)
            {
                mSwitch001 = true;
                GameCenterManager.GetInstance().ReportProgress(eGameCenterStr.achievement1001.ToString(), 100);
            }
        }
        else
        if (_NowAchieve < 1000)
        {
            if (!mSwitch002)
            {
                mSwitch002 = true;
                GameCenterManager.GetInstance().ReportProgress(eGameCenterStr.achievement1002.ToString(), 100);
            }
        }
        else
        if (_NowAchieve < 2000)
        {
            if (!mSwitch003)
            {
                mSwitch003 = true;
                GameCenterManager.GetInstance().ReportProgress(eGameCenterStr.achievement1003.ToString(), 100);
            }
        }
        else
        {
            if (!mSwitch004)
            {
                mSwitch004 = true;
                GameCenterManager.GetInstance().ReportProgress(eGameCenterStr.achievement1004.ToString(), 100);
            }
        }



        mTextAchieve.text = _NowAchieve.ToString();
    }

    /// <summary>
    /// Pointer position at press time, compared with the release position.
    /// </summary>
    protected Vector2 mIsGoodClick;
    /// <summary>
    /// True from a press until the press timer fires.
    /// </summary>
    protected bool mCanClick;
    /// <summary>
    /// Records the press position and restarts the timer. When the timer fires, ClickTimePre clears
    /// mCanClick, so a press held too long does not count as a tap.
    /// </summary>
    protected void ScorllDownEvent()
    {
        mIsGoodClick = Input.mousePosition;
        mPreFixTime.Init(0.35f,ClickTimePre,1,false);
        mPreFixTime.Start();
        mCanClick = true;
    }

    protected void ClickTimePre(TimeTick _tt)
    {
        mCanClick = false;
    }

    /// <summary>
    /// Treats a release as a tap only if the buy panel is closed, the timer has not fired, and the
    /// pointer moved at most 50 pixels. For example, a press at (100,200) and release at (130,240)
    /// is exactly 50 apart and still counts. It then raycasts up to 2000 units from the UI camera
    /// and simulates a click on every tk2dUIItem hit on the MainUI layer, not just the nearest.
    /// </summary>
    protected void ScorllUpEvent()
    {
        if (mIsShowBuyScreen)
        {
            return;
        }

        if (!mCanClick)
        {
            return;
        }
        Vector2 _upPos = Input.mousePosition;
        float _result = Vector2.Distance(mIsGoodClick, _upPos);
        if (_result > 50)
        {
            return;
        }
        tk2dCamera _tcm = mGlobalData.mMainCamera;

        Ray _ray = _tcm.ScreenCamera.ScreenPointToRay(_upPos);
        RaycastHit[] hits = Physics.RaycastAll(_ray, 2000);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("MainUI"))
            {
                tk2dUIItem _button = hit.collider.gameObject.GetComponent<tk2dUIItem>();
                if (_button != null)
                {
                    _button.SimulateClick();
                }
            }
        }
          
    }

    protected void ScorllClickEvent()
    {
    }

    /// <summary>
    /// Handler given to each bar. Finished missions are ignored, and only the 2000000 condition
    /// opens the buy panel; other conditions do nothing.
    /// </summary>
    protected void ChestbarClickEvent(UI_ChestbarTray _uiChestbar)
    {

        MissionTray _mTray = _uiChestbar.mMissionTray;

        if (_mTray.mMissionState < 0)
        {
            return;
        }
        //跳转条件

        Config_Condition _subCon = _mTray.mCurrectCondition;
        if (_subCon != null)
        {
            if (_subCon.id == 2000000)
            {
                ActiveBuyInterface(_uiChestbar);
            }
        }
 
    }

    /// <summary>
    /// The four tab handlers map buttons 1–4 to pages 1–4.
    /// </summary>
    protected void CleckLabelEvent1()
    {
        LoadPage(1);
    }

    protected void CleckLabelEvent2()
    {
        LoadPage(2);
    }

    protected void CleckLabelEvent3()
    {
        LoadPage(3);
    }

    protected void CleckLabelEvent4()
    {
        LoadPage(4);
    }

    /// <summary>
    /// Reset to false when the panel opens and set true after a completed purchase. BuyGlodClick
    /// returns while it is true, so each panel opening allows one completed purchase.
    /// </summary>
    protected bool mCanClickBuy;
    /// <summary>
    /// A null bar closes the panel and clears its state. Otherwise it fills the panel from the
    /// bar's mission and resets the buy button, the lock animation and the effect.
    /// </summary>
    protected void ActiveBuyInterface(UI_ChestbarTray _uiChestbar)
    {
         mCanClickBuy = false;
        if (_uiChestbar == null)
        {
            mBuyRoot.SetActive(false);
            mIsShowBuyScreen = false;
            mBuyChestBarMission = null;
            mEft_BuyEffect.SetActive(false);
        }
        else
        {
            mBuyChestBarMission = _uiChestbar;
            mBuyRoot.SetActive(true);
            mIsShowBuyScreen = true;
            mUnlockBuyBtn.gameObject.SetActive(true);
            mGrayBtn.SetActive(false);
            // Integer division by 10 gives both the sprite name and the skill group. For example,
            // reward 23 shows sprite "2" and looks up (eSkillConfig)2, while the full 23 picks the
            // level and the single skill.
            int _Reward = (mBuyChestBarMission.mMissionTray.mConfig.reward / 10);
            mIconShow.SetSprite(_Reward.ToString());


            mBuyGold = (int)mBuyChestBarMission.mMissionTray.mConfig.value1;
            mTextGlodIn.text = mBuyGold.ToString();
            SkillGroupTray _sgTray = mGlobalData.mSkillSystemMgr.GetSkillGroupTray((eSkillConfig)_Reward);
            int _skillLv = _sgTray.GetSkillSingleLevel(mBuyChestBarMission.mMissionTray.mConfig.reward);
            
            mEft_BuyEffect.SetActive(false);
            LockPlayAniamtion(0);


            MHGlobalData _mGlobe = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            _mGlobe.PlayAudio(eSoundPlay.ui_click, false);

            SkillSingleTray _sTray = mGlobalData.mSkillSystemMgr.GetSkillSingleTray(mBuyChestBarMission.mMissionTray.mConfig.reward);
            // Chinese uses the _ch/_Ch config fields; every other language uses the English ones.
            if (_mGlobe.mLanguage == eLanguageStr.Chinese)
            {
                mTextLv.text = "等级." + _skillLv;
                mText_Name.text = _sTray.mConfig.skill_name_ch;
                mText_Context.text = _sTray.mConfig.explain_Ch;

            }
            else
            {
                mTextLv.text = "Lv." + _skillLv;
                mText_Name.text = _sTray.mConfig.skill_name;
                mText_Context.text = _sTray.mConfig.explain_En;
            }
            
        }
    }

    /// <summary>
    /// Needs an unfinished mission and at least mBuyGold badges. It advances the condition and asks
    /// for the reward. Only if that reports completion does it deduct badges, play the unlock
    /// animation, grant the skill and swap in the gray button. The bar refresh, achievement update,
    /// save, sound, effect, unlock check and refresh of every bar run either way. Without enough
    /// badges it plays the shake animation and the fail sound and broadcasts
    /// Event_PrepareUI_NoMoreGold.
    /// </summary>
    protected void BuyGlodClick()
    {
        if (mCanClickBuy)
        {
            return;
        }
        if (mBuyChestBarMission != null)
        {
            if (mBuyChestBarMission.mMissionTray.mMissionState >= 0)
            {
                int _NowSunBadge = mGlobalData.mGameControlData.mSunBadge;
                if (_NowSunBadge >= mBuyGold)
                {
                    mBuyChestBarMission.mMissionTray.GoToNextCondition();
                    bool _isFinish = mBuyChestBarMission.mMissionTray.GetMissionReward();

                    if (_isFinish)
                    {
                        mGlobalData.mGameControlData.ChangeSunBadge(-mBuyGold, false);
                        LockPlayAniamtion(1);
                        if (mBuyChestBarMission.mMissionTray.mConfig.reward > 0)
                        {
                            int _Skillindex = mBuyChestBarMission.mMissionTray.mConfig.reward;
                            mGlobalData.GainOneSkill(_Skillindex);
                        }
                        mCanClickBuy = true;
                        mUnlockBuyBtn.gameObject.SetActive(false);
                        mGrayBtn.SetActive(true);
                    }

                    // UpdateAchievement and SaveData come after the state changes above, so the
                    // saved data and the shown total include this purchase.
                    mBuyChestBarMission.UpdateData();
                    UpdateAchievement();
                    mGlobalData.SaveData();
                    MHGlobalData _mGlobe = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                    _mGlobe.PlayAudio(eSoundPlay.ui_buygood, false);

                    mEft_BuyEffect.SetActive(true);
                    ToolsEx.SetObjParticleSystemEnable(true, mEft_BuyEffect);

                    mGlobalData.mMissionSystemMgr.CheckAllMissionForUnLockMission();
                    UpdateCurrentChestData();
                }
                else
                {
                    //提醒不足
                    //提取反馈特效
                    CantBuyAnimation();
                    MHGlobalData _mGlobe = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
                    _mGlobe.PlayAudio(eSoundPlay.ui_failbuy, false);

                    Event_PrepareUI_NoMoreGold _event = new Event_PrepareUI_NoMoreGold();
                    EventInterface.BroadCastEvent(_event);

                }
            }
        }
    }

    /// <summary>
    /// The back area closes the buy panel through the null path of ActiveBuyInterface.
    /// </summary>
    protected void BlackClickToReturn()
    {
        ActiveBuyInterface(null);
    }

    protected void CantBuyAnimation()
    {
        LockPlayAniamtion(2);
    }

    /// <summary>
    /// State 0 plays idle, 1 plays dead after a purchase, and 2 plays shake when badges are short;
    /// any other value plays nothing. The Animation is looked up on each call.
    /// </summary>
    protected void LockPlayAniamtion(int _state)
    {
        Animation _Ani = ToolsEx.FindScriptInChild<Animation>(mLockRoot);

        switch (_state)
        {
            case 0:
                _Ani.Play("idle");
                break;
            case 1:
                _Ani.Play("dead");
                break;
            case 2:
                _Ani.Play("shake");
                break;
        }
    }

    /// <summary>
    /// Runs only at guide step 5. It scrolls the content back to y = 0, shows guide 5, and
    /// increments and saves the step so it does not run again. Reading mChestBarList[1] requires at
    /// least two bars on the current tab.
    /// </summary>
    public override void HandleGuide(GuideAnimator _guideAnimator)
    {
        GameObject _guide = null;
        Vector3 _Pos = Vector3.zero;
        
        if (mGlobalData.mGameSaveData.mGuide == 5)
        {
            _guide = ToolsEx.FindScriptInChild<Transform>(_guideAnimator.mRoot, "Guide5").gameObject;
            _Pos = mChestBarList[1].mRoot.transform.position;
     
        }
        if (_guide != null)
        {
            Vector3 _Vec = mUIScrollBar.contentContainer.transform.localPosition;
            _Vec.y = 0;
            mUIScrollBar.contentContainer.transform.localPosition = _Vec;

            _guideAnimator.StartToShow(5);
            mGlobalData.mGameSaveData.mGuide++;
            mGlobalData.SaveData();
        }

    }

    /// <summary>
    /// Moves a point by the offset between the main and UI cameras. For example, pos (5,3,0) with
    /// main camera (2,0,−10) and UI camera (100,0,−10) gives (103,3,0).
    /// </summary>
    protected Vector3 GetRelatePos(Vector3 _pos)
    {
        Vector3 _Result = _pos - mGlobalData.mMainCamera.transform.position;
        _Result = mGlobalData.mUICamera.transform.position + _Result;

        return _Result;
    }

    /// <summary>
    /// Refreshes every bar on the current tab from its mission data without rebuilding them.
    /// </summary>
    protected void UpdateCurrentChestData()
    {
        for (int i = 0; i < mChestBarList.Count; i++)
        {
            mChestBarList[i].UpdateData();
        }
    }

    #region 基类回调方法
    /// <summary>
    /// Order matters. Objects and buttons are found and wired first. SetUpConfig must fill the tab
    /// lists before LoadPage(1), and mChestBarList and mLabelList must exist before it too. Button
    /// and text references come from the variant returned by each LanguageSwitch's GetActiveObj.
    /// </summary>
    public override void Init(GameObject _root, PrepareSceneStamp _stamp)
    {
        base.Init(_root, _stamp);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mPageRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "ChestsStage").gameObject;

        mUIScrollBar = ToolsEx.FindScriptInChild<tk2dUIScrollableArea>(mPageRoot, "ChestsSceneScrollableArea");

        //容器
        mContentObj = ToolsEx.FindScriptInChild<Transform>(mUIScrollBar.gameObject, "Content").gameObject;

        #region 初始化购买特效
        mBuyRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "BuyRoot").gameObject;
        mBuyRoot.SetActive(false);
        mIsShowBuyScreen = false;
        LanguageSwitch _LanSwitch = ToolsEx.FindScriptInChild<LanguageSwitch>(mBuyRoot, "buttonSwitch");
        GameObject _ActiveBtn = _LanSwitch.GetActiveObj();
        mUnlockBuyBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(_ActiveBtn, "UnlockBuyBtn");
        mUnlockBuyBtn.OnClick += BuyGlodClick;
        mUnlockBuyBtn.mPlaySound = false;

        mGrayBtn = ToolsEx.FindScriptInChild<Transform>(_ActiveBtn, "GrayBtn").gameObject;
        mGrayBtn.SetActive(false);
        mUnlockBuyBack = ToolsEx.FindScriptInChild<tk2dUIItem>(mBuyRoot, "UnlockBuyBack");
        mUnlockBuyBack.OnClick += BlackClickToReturn;
        mIconShow = ToolsEx.FindScriptInChild<tk2dSprite>(mBuyRoot, "IconShow");
        mTextGlodIn = ToolsEx.FindScriptInChild<tk2dTextMesh>(mBuyRoot, "Text_GlodIn");
        LanguageSwitch _TextSwitch = ToolsEx.FindScriptInChild<LanguageSwitch>(mBuyRoot, "TextSwitch");
        GameObject _Active = _TextSwitch.GetActiveObj();
        mTextLv = ToolsEx.FindScriptInChild<tk2dTextMesh>(_Active, "Text_Lv");
        mText_Name = ToolsEx.FindScriptInChild<tk2dTextMesh>(_Active, "Text_Name");
        mText_Context = ToolsEx.FindScriptInChild<tk2dTextMesh>(_Active, "Text_Context");
        mLockRoot = ToolsEx.FindScriptInChild<Transform>(mBuyRoot, "LockRoot").gameObject;
        mEft_BuyEffect = ToolsEx.FindScriptInChild<Transform>(mBuyRoot, "Eft_BuyEffect").gameObject;
        mEft_BuyEffect.SetActive(false);
        #endregion

        mUIScrollBarItem = mUIScrollBar.gameObject.GetComponent<tk2dUIItem>();

        //设置成就管理器
        mMissionSysMgr = mGlobalData.mMissionSystemMgr;
        // The scroll area's own press and release drive tap detection instead of the bars'
        // buttons.
        mUIScrollBarItem.OnDown += ScorllDownEvent;
        mUIScrollBarItem.OnUp += ScorllUpEvent;

        mChestBarList = new List<UI_ChestbarTray>();

        mLabelList = new List<tk2dUIItem>();
        GameObject _LabelRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "LaybelRoot").gameObject;
        tk2dUIItem _LabelItem = ToolsEx.FindScriptInChild<tk2dUIItem>(_LabelRoot, "LaybelBtn1");
        _LabelItem.OnClick += CleckLabelEvent1;
        mLabelList.Add(_LabelItem);
        _LabelItem = ToolsEx.FindScriptInChild<tk2dUIItem>(_LabelRoot, "LaybelBtn2");
        _LabelItem.OnClick += CleckLabelEvent2;
        mLabelList.Add(_LabelItem);
        _LabelItem = ToolsEx.FindScriptInChild<tk2dUIItem>(_LabelRoot, "LaybelBtn3");
        _LabelItem.OnClick += CleckLabelEvent3;
        mLabelList.Add(_LabelItem);
        _LabelItem = ToolsEx.FindScriptInChild<tk2dUIItem>(_LabelRoot, "LaybelBtn4");
        _LabelItem.OnClick += CleckLabelEvent4;
        mLabelList.Add(_LabelItem);

        mTextAchieve = ToolsEx.FindScriptInChild<tk2dTextMesh>(_LabelRoot, "Text_Achieve");
        mEft_Lighter = ToolsEx.FindScriptInChild<Transform>(_LabelRoot, "Eft_Lighter").gameObject;

        SetUpConfig();
        LoadPage(1);
        UpdateAchievement();

        // The timer is created after LoadPage; ScorllDownEvent and Update need it.
        mPreFixTime = new TimeTick();

        mSwitch001 = false;
        mSwitch002 = false;
        mSwitch003 = false;
        mSwitch004 = false;

    }

    /// <summary>
    /// Rechecks mission unlocks before refreshing bars, so newly unlocked conditions are shown.
    /// </summary>
    public override void Active()
    {
        mGlobalData.mMissionSystemMgr.CheckAllMissionForUnLockMission();
        UpdateCurrentChestData();
    }

    public override void Sleep()
    {

    }

    /// <summary>
    /// Ticks the press timer each frame so ClickTimePre can fire.
    /// </summary>
    public override void Update()
    {
        if (mPreFixTime != null)
        {
            mPreFixTime.Update();
        }
    }

    /// <summary>
    /// Drops references and empties the lists. The bars in mChestBarList are cleared without
    /// calling their Destory.
    /// </summary>
    public override void Destory()
    {
        mGlobalData = null;
        mPageRoot = null;
        mUIScrollBar = null;
        mUIScrollBarItem = null;
        mContentObj = null;
        mMissionSysMgr = null;
        mLevel1List.Clear();
        mLevel1List = null;
        mLevel2List.Clear();
        mLevel2List = null;
        mLevel3List.Clear();
        mLevel3List = null;
        mCommonList.Clear();
        mCommonList = null;
        mPreFixTime.Destory();
        mPreFixTime = null;
        mChestBarList.Clear();
        mChestBarList = null;
        mEft_Lighter = null;
        mLabelList.Clear();
        mLabelList = null;

        mBuyChestBarMission = null;
        mBuyRoot = null;
        mUnlockBuyBtn = null;
        mUnlockBuyBack = null;
        mIconShow = null;
        mTextGlodIn = null;
        mTextLv = null;
        mLockRoot = null;
        mTextAchieve = null;
    }

    public override void GameStart()
    {

    }

    /// <summary>
    /// Does the same unlock check and bar refresh as Active.
    /// </summary>
    public override void OpenArea()
    {
        mGlobalData.mMissionSystemMgr.CheckAllMissionForUnLockMission();
        UpdateCurrentChestData();
    }
    #endregion
}
