/*
 * Sets up the crown page: a button zone with store, skill, music, sound-effect, leaderboard,
 * achievement and two external-link buttons, plus skill and store panels shown as overlays. Init
 * finds the objects, hands the store panel and buy root to UI_CrownStore, hides all three roots,
 * wires the buttons, then builds one skill bar per skill group in a scroll list. Setting
 * mIsOpenStore before Active makes the page open straight on the store panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreparePageCrown : PreparePagebase {
    protected MHGlobalData mGlobalData;

    //技能显示板
    protected GameObject mSkillShowRoot;
    protected GameObject mGoodsShowRoot;

    //功能按钮
    protected tk2dUIItem mStoreBtn;
    protected tk2dUIItem mSkillBtn;
    protected tk2dUIItem mMusicBtn;
    protected tk2dUIItem mSoundEftBtn;
    protected tk2dUIItem mInquireRank;
    protected tk2dUIItem mInquireAchievement;
    protected tk2dUIItem mInquireFacebook;
    protected tk2dUIItem mInquireTwitter;

    //巴尔技能栏
    protected tk2dUIScrollableArea mUIScrollBar;
    protected GameObject mContentObj;

    //兑换界面
    protected UI_CrownStore mUIStoreMgr;

    protected GameObject mBuyRoot;

    protected List<UI_SkillExpBarTray> mSkillList;

    /// <summary>
    /// One-shot request consumed by Active, which clears it after showing the store.
    /// </summary>
    public bool mIsOpenStore;

    #region 功能方法

    /// <summary>
    /// Instantiates one bar per skill group, 180 units apart going down. Content length is 180 ×
    /// (count − 2), clamped at 0; 6 groups give 720.
    /// </summary>
    protected void InitSkillContainer()
    {
        mSkillList = new List<UI_SkillExpBarTray>();
        List<SkillGroupTray> _SkillList = mGlobalData.mSkillSystemMgr.SkillGroupList;
        float AdvWidth = 180;
        float mAdvancedWidth = 0;
        for (int i = 0; i < _SkillList.Count; i++)
        {
            GameObject _NewInstance = GameObject.Instantiate(mPrepareStamp.mSkillExptStruct) as GameObject;
            ToolsEx.SetGameObjectParent(_NewInstance, mContentObj.transform);
            _NewInstance.transform.localPosition = new Vector3(0, mAdvancedWidth, 0);
            UI_SkillExpBarTray _ChestBar = new UI_SkillExpBarTray();
            _ChestBar.SetUpChest(_NewInstance, _SkillList[i]);
            mAdvancedWidth -= AdvWidth;
            mSkillList.Add(_ChestBar);
        }

        int _TargetWidth = mSkillList.Count - 2;
        if (_TargetWidth < 0)
        {
            _TargetWidth = 0;
        }
        mUIScrollBar.ContentLength =AdvWidth *_TargetWidth;
    }

    /// <summary>
    /// Moves the ButtonShow child to y = 9 when _isOpen is positive and to −9 otherwise.
    /// </summary>
    protected void SetMusicBtnState(tk2dUIItem _btn,int _isOpen)
    {
        GameObject _btnBottom = ToolsEx.FindScriptInChild<Transform>((_btn.gameObject), "ButtonShow").gameObject;
        Vector3 _vec = _btnBottom.transform.localPosition;
        if(_isOpen>0)
        {
            _vec.y = 9;
        }
        else
        {
            _vec.y = -9;
        }
        _btnBottom.transform.localPosition =_vec;
    }

    protected void InitBtnEvent()
    {
        mStoreBtn.OnClick += StoreClickEndEvent;
        mSkillBtn.OnClick += SkillClickEndEvent;
        // Each panel has its own SkillShowBoard child, which works as that panel's close button.
        tk2dUIItem _closeSkillBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mSkillShowRoot, "SkillShowBoard");
        _closeSkillBtn.OnClick += HideSkillRoot;

        _closeSkillBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mGoodsShowRoot, "SkillShowBoard");
        _closeSkillBtn.OnClick += HideStoreRoot;

        mMusicBtn.OnClick += MusicBtnEvent;
        mSoundEftBtn.OnClick += AudioBtnEvent;

        // The toggles start from the current values in mGlobalData.
        SetMusicBtnState(mMusicBtn, mGlobalData.mIsSoundOn);
        SetMusicBtnState(mSoundEftBtn, mGlobalData.mIsSoundEftOn);
        mInquireRank.OnClick += InquireRankClickEvent;
        mInquireAchievement.OnClick += InquireAchievementClickEvent;
        mInquireFacebook.OnClick += InquireFacebookClickEvent;
        mInquireTwitter.OnClick += InquireTwitterClickEvent;

    }

    /// <summary>
    /// Any positive value becomes 0, and 0 or negative becomes 1. The button then redraws from
    /// mGlobalData's value after SetSoundSwitch.
    /// </summary>
    protected void MusicBtnEvent()
    {
        int _btnState = mGlobalData.mIsSoundOn;
        if (_btnState > 0)
        {
            _btnState = 0;
        }
        else
        {
            _btnState = 1;
        }

        mGlobalData.SetSoundSwitch(_btnState);
        SetMusicBtnState(mMusicBtn, mGlobalData.mIsSoundOn);
    }

    /// <summary>
    /// Same toggle as MusicBtnEvent, for the sound-effect switch.
    /// </summary>
    protected void AudioBtnEvent()
    {
        int _btnState = mGlobalData.mIsSoundEftOn;
        if (_btnState > 0)
        {
            _btnState = 0;
        }
        else
        {
            _btnState = 1;
        }

        mGlobalData.SetSoundEftSwitch(_btnState);
        SetMusicBtnState(mSoundEftBtn, mGlobalData.mIsSoundEftOn);
        
    }

    protected void StoreClickEndEvent()
    {
        mGoodsShowRoot.SetActive(true);
        
    }

    protected void SkillClickEndEvent()
    {
        mSkillShowRoot.SetActive(true);
    }

    protected void HideStoreRoot()
    {
        mGoodsShowRoot.SetActive(false);
    }

    protected void HideSkillRoot()
    {
        mSkillShowRoot.SetActive(false);
    }

    /// <summary>
    /// Leaderboard and achievement views are opened through GameCenterManager.
    /// </summary>
    protected void InquireRankClickEvent()
    {
        GameCenterManager.GetInstance().ShowLeaderboard();
    }

    protected void InquireAchievementClickEvent()
    {
        GameCenterManager.GetInstance().ShowAchievements();
    }

    /// <summary>
    /// Opens a fixed external page through Application.OpenURL; the Twitter handler does the same.
    /// </summary>
    protected void InquireFacebookClickEvent()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio-000000000000000/");
    }

    protected void InquireTwitterClickEvent()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    #endregion

    #region 预览系统回调方法

    public override void Init(GameObject _root, PrepareSceneStamp _stamp)
    {
        base.Init(_root, _stamp);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        //功能按钮区
        GameObject _BtnZone = ToolsEx.FindScriptInChild<Transform>(mRoot, "BtnZone").gameObject;

        mSkillShowRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "SkillShowRoot").gameObject;
        mGoodsShowRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "GoodsShowRoot").gameObject;

        mStoreBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "StoreBtn");
        mSkillBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "SkillBtn");
        mMusicBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "MusicBtn");
        mSoundEftBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "SoundEftBtn");

        mInquireRank = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "InquireRank");
        mInquireAchievement = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "InquireAchievement");
        mInquireFacebook = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "InquireFacebook");
        mInquireTwitter = ToolsEx.FindScriptInChild<tk2dUIItem>(_BtnZone, "InquireTwitter");

        mUIScrollBar = ToolsEx.FindScriptInChild<tk2dUIScrollableArea>(mSkillShowRoot, "SkillShowScrollableArea");
        mContentObj = ToolsEx.FindScriptInChild<Transform>(mUIScrollBar.gameObject, "Content").gameObject;

        mBuyRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "BuyRoot").gameObject;

        mUIStoreMgr = new UI_CrownStore();
        mUIStoreMgr.Init(mGoodsShowRoot, mBuyRoot);
        mGoodsShowRoot.SetActive(false);
        mSkillShowRoot.SetActive(false);
        mBuyRoot.SetActive(false);
        InitBtnEvent();
        InitSkillContainer();

    }

    /// <summary>
    /// Forces the store panel open, with the skill panel hidden, only when mIsOpenStore was set.
    /// </summary>
    public override void Active()
    {
        if(mIsOpenStore)
        {
            mIsOpenStore = false;
            mGoodsShowRoot.SetActive(true);
            mSkillShowRoot.SetActive(false);

        }
    }

    public override void Sleep()
    {

    }

    /// <summary>
    /// Only the store manager is torn down here; the other references are kept.
    /// </summary>
    public override void Destory()
    {
        mUIStoreMgr.Destory();
        mUIStoreMgr = null;
    }

    public override void GameStart()
    {
    }
    #endregion
}
