/*
 * Runs a store with two unlockable areas and three gold packs. Init finds the widgets under a
 * first-level root and a second-level confirm root, hides the confirm panel, matches the area
 * buttons to the saved purchase flags, wires the clicks and registers for events. Clicking an
 * offer calls ShowBuyUI, which records the commodity in mBuyType, sets the displayed price and
 * opens the confirm panel. The confirm button either asks the purchase SDK (Android or iPhone with
 * purchasing enabled), whose success event arrives in GameStartEvent, or grants the goods at once.
 * Both paths end in PurchaseSuccess, which reads mBuyType, so ShowBuyUI must run before any
 * purchase completes.
 */
using UnityEngine;
using DevTools;

public class UI_CrownStore
{
    protected MHGlobalData mGlobalData;
    protected MHPrePare mPrePare;

    protected GameObject mRoot;
    protected GameObject mSecondRoot;

    /// <summary>
    /// Fetched with the same call as mGlobalData; InitState, StoreBuyEvent and the purchase switch
    /// read save, control and manual data through this field, while saving and the language check
    /// use mGlobalData.
    /// </summary>
    protected MHGlobalData mGlobal;
    /// <summary>
    /// Shown while area 2 is not bought and hidden once it is; InitState keeps it in step with
    /// mUnlockArea2 and mBuyBtnArea2.
    /// </summary>
    protected GameObject mAeraRoot2;
    protected GameObject mAeraRoot3;
    protected GameObject mUnlockArea2;
    protected GameObject mUnlockArea3;
    protected tk2dUIItem mBuyBtnArea2;
    protected tk2dUIItem mBuyBtnArea3;
    protected tk2dUIItem mBuyBtnGlod1;
    protected tk2dUIItem mBuyBtnGlod2;
    protected tk2dUIItem mBuyBtnGlod3;
    /// <summary>
    /// Blocks repeated confirm clicks: the first click sets it, and only ShowBuyUI clears it, so
    /// the confirm button stays dead until an offer is chosen again.
    /// </summary>
    protected bool mIsShowBuyScreen;

    protected tk2dUIItem mUnlockBuyBtn;
    protected GameObject mGrayBtn;

    protected tk2dUIItem mUnlockBuyBack;

    protected tk2dTextMesh mTextGlodIn;

    protected GameObject mLockRoot;

    /// <summary>
    /// Price shown on the confirm panel only, never charged here: 0.99, 1.99 or 2.99 by default,
    /// replaced by 6, 12 or 18 when the language is Chinese.
    /// </summary>
    protected float mBuyGold;

    protected GameObject mBoxRoot;
    protected tk2dTextMesh mTextBoxNumber;
    protected GameObject mAreaRoot;
    protected GameObject mAeraPic2;
    protected GameObject mAeraPic3;

    protected GameObject mEftBuy_Scene;
    protected GameObject mEftBuy_Box;

    /// <summary>
    /// Commodity on the open confirm panel; StoreBuyEvent grants it and GameStartEvent checks the
    /// SDK's result against it.
    /// </summary>
    protected eStoreCommodity mBuyType;

    public void Init(GameObject _root, GameObject _Secondroot)
    {
        mRoot = _root;
        mSecondRoot = _Secondroot;
        mGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mPrePare = ToolInterface.GetMoudleHandler<MHPrePare>();
        mAeraRoot2 = mRoot.FindScriptInChild<Transform>("L2BuyInterface").gameObject;
        mAeraRoot3 = mRoot.FindScriptInChild<Transform>("L3BuyInterface").gameObject;
        mBuyBtnArea2 = mRoot.FindScriptInChild<tk2dUIItem>("BuyBtnArea2");
        mBuyBtnArea3 = mRoot.FindScriptInChild<tk2dUIItem>("BuyBtnArea3");
        mUnlockArea2 = mRoot.FindScriptInChild<Transform>("L2Unlocked").gameObject;
        mUnlockArea3 = mRoot.FindScriptInChild<Transform>("L3Unlocked").gameObject;

        mBuyBtnGlod1 = mRoot.FindScriptInChild<tk2dUIItem>("BuyBtnGlod1");
        mBuyBtnGlod2 = mRoot.FindScriptInChild<tk2dUIItem>("BuyBtnGlod2");
        mBuyBtnGlod3 = mRoot.FindScriptInChild<tk2dUIItem>("BuyBtnGlod3");

        // The back button, price text and lock root live under the second root, the panel that
        // ShowBuyUI opens.
        mUnlockBuyBack = mSecondRoot.FindScriptInChild<tk2dUIItem>("UnlockBuyBack");

        mTextGlodIn = mSecondRoot.FindScriptInChild<tk2dTextMesh>("Text_GlodIn");

        mLockRoot = mSecondRoot.FindScriptInChild<Transform>("LockRoot").gameObject;

        //界面多国语言支持
        LanguageSwitch lLanguageSwitch = mSecondRoot.FindScriptInChild<LanguageSwitch>("BtnSwitch");
        // The confirm and gray buttons are taken from the active language variant only, so only
        // that variant's button gets the click handler.
        GameObject lActiveObj = lLanguageSwitch.GetActiveObj();

        mUnlockBuyBtn = lActiveObj.FindScriptInChild<tk2dUIItem>("UnlockBuyBtn");

        mGrayBtn = lActiveObj.FindScriptInChild<Transform>("GrayBtn").gameObject;
        // The gray button replaces the confirm button after a purchase; ShowBuyUI hides it again
        // when a new offer opens.
        mGrayBtn.SetActive(false);

        mBoxRoot = mSecondRoot.FindScriptInChild<Transform>("BoxRoot").gameObject;
        mTextBoxNumber = mBoxRoot.FindScriptInChild<tk2dTextMesh>("TextBoxNumber");
        mAreaRoot = mSecondRoot.FindScriptInChild<Transform>("AreaRoot").gameObject;
        mAeraPic2 = mAreaRoot.FindScriptInChild <Transform> ("AeraPic2").gameObject;
        mAeraPic3 = mAreaRoot.FindScriptInChild<Transform>("AeraPic3").gameObject;

        mEftBuy_Scene = mAreaRoot.FindScriptInChild<Transform>("EftBuy_Scene").gameObject;
        // Purchase effects stay off until PurchaseSuccess turns on the one that fits the
        // commodity.
        mEftBuy_Scene.SetActive(false);

        mEftBuy_Box = mSecondRoot.FindScriptInChild<Transform>("EftBuy_Box").gameObject;
        mEftBuy_Box.SetActive(false);

        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        // The confirm panel starts hidden; only ShowBuyUI shows it and only the back button hides
        // it.
        mSecondRoot.SetActive(false);
        // InitState and InitBtnEvent need every lookup above, so they run last.
        InitState();
        InitBtnEvent();
        // Registers this object so GameStartEvent receives purchase results; Destory removes the
        // registration.
        EventInterface.RegistEventListener(this);
    }

    /// <summary>
    /// A save flag of 0 means the area is not bought: its overlay root and buy button show and the
    /// unlocked marker hides. Any other value shows the unlocked marker. Called from Init and after
    /// every purchase.
    /// </summary>
    protected void InitState()
    {
        if (mGlobal.mGameSaveData.mIsBuySecne2 == 0)
        {
            mAeraRoot2.SetActive(true);
            mBuyBtnArea2.gameObject.SetActive(true);
            mUnlockArea2.gameObject.SetActive(false);
        }
        else
        {
            mAeraRoot2.SetActive(false);
            mBuyBtnArea2.gameObject.SetActive(false);
            mUnlockArea2.gameObject.SetActive(true);
        }

        if (mGlobal.mGameSaveData.mIsBuySecne3 == 0)
        {
            mAeraRoot3.SetActive(true);
            mBuyBtnArea3.gameObject.SetActive(true);
            mUnlockArea3.gameObject.SetActive(false);
        }
        else
        {
            mAeraRoot3.SetActive(false);
            mBuyBtnArea3.gameObject.SetActive(false);
            mUnlockArea3.gameObject.SetActive(true);
        }
    }

    protected void InitBtnEvent()
    {
        mBuyBtnArea2.OnClick += BtnClickEventAera2;
        mBuyBtnArea3.OnClick += BtnClickEventAera3;
        mBuyBtnGlod1.OnClick += BtnClickEventGlod1;
        mBuyBtnGlod2.OnClick += BtnClickEventGlod2;
        mBuyBtnGlod3.OnClick += BtnClickEventGlod3;
        mUnlockBuyBack.OnClick += BtnUnlockBackEvent;
        mUnlockBuyBtn.OnClick += BtnBuyClickEvent;
        // Turns off this button's click sound; PurchaseSuccess plays the purchase sounds itself.
        mUnlockBuyBtn.mPlaySound = false;
    }

    protected void BtnClickEventAera2()
    {
        ShowBuyUI(eStoreCommodity.Area2);
    }

    protected void BtnClickEventAera3()
    {
        ShowBuyUI(eStoreCommodity.Area3);
    }

    protected void BtnClickEventGlod1()
    {
        ShowBuyUI(eStoreCommodity.Gold50000);
    }

    protected void BtnClickEventGlod2()
    {
        ShowBuyUI(eStoreCommodity.Gold110000);
    }

    protected void BtnClickEventGlod3()
    {
        ShowBuyUI(eStoreCommodity.Gold170000); ;
    }

    /// <summary>
    /// Only hides the panel; mBuyType keeps its value until the next offer is chosen.
    /// </summary>
    protected void BtnUnlockBackEvent()
    {
        mSecondRoot.SetActive(false);
    }

    protected void BtnBuyClickEvent()
    {
        if (mIsShowBuyScreen) return;
        mIsShowBuyScreen = true;
        // When mOpenPurchase is false, or on any platform other than Android or iPhone, the goods
        // are granted right away with no payment step.
        if (mGlobal.mManualData.mOpenPurchase)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Shows the purchase root, which GameStartEvent hides again, then asks the SDK for
                // mBuyType; success is handled by GameStartEvent.
                mPrePare.mPrePareMgr.mPurchaseRoot.SetActive(true);
                NoxSDK.instance.PurchaseStore(mBuyType);
            }
            else
            {
                PurchaseSuccess();
            }
        }
        else
        {
            PurchaseSuccess();
        }
    }

    /// <summary>
    /// Purchase success handler reached through the listener registered in Init. It grants goods
    /// only when the event's commodity equals mBuyType, for example Area3 against Area3. A mismatch
    /// is only logged.
    /// </summary>
    [EventMethod(0)]
    protected void  GameStartEvent(Event_Purchase_BuySucceed _loadEnd)
    {
        mPrePare.mPrePareMgr.mPurchaseRoot.SetActive(false);
        if (mBuyType == _loadEnd.mStoreCommodity)
        {
            PurchaseSuccess();
        }
        else
        {
            Debug.LogError("购买失败：发送:" + _loadEnd.mStoreCommodity.ToString() + " 购买 :" + mBuyType.ToString());
        }
    }

    /// <summary>
    /// StoreBuyEvent always returns true, so this branch always runs. Areas play the scene effect
    /// and the lock's "dead" animation. Gold packs play the box effect, its "dead" animation and
    /// two sounds.
    /// </summary>
    void PurchaseSuccess()
    {
        if (StoreBuyEvent())
        {
            if (mBuyType == eStoreCommodity.Area2 || mBuyType == eStoreCommodity.Area3)
            {
                mEftBuy_Scene.SetActive(true);
                ToolsEx.SetObjParticleSystemEnable(true, mEftBuy_Scene);
                LockPlayAniamtion(1);
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_storebuyarea, false);
            }
            else
            {
                mEftBuy_Box.SetActive(true);
                ToolsEx.SetObjParticleSystemEnable(true, mEftBuy_Box);
                BoxPlayAniamtion(1);
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_storebuyarea, false);
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_storebuyglod, false);
            }
            //是否解锁显示
            mUnlockBuyBtn.gameObject.SetActive(false);
            mGrayBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Area2 opens area 1 and Area3 opens area 2; the packs add 50000, 110000 or 170000 through
    /// ChangeSunBadge. It then refreshes the area buttons from the save data and saves. It returns
    /// true in every case.
    /// </summary>
    protected bool StoreBuyEvent()
    {
        switch (mBuyType)
        {
            case eStoreCommodity.Area2:
                mGlobal.OpenAeraFormBuy(1);
                break;
            case eStoreCommodity.Area3:
                mGlobal.OpenAeraFormBuy(2);
                break;
            case eStoreCommodity.Gold50000:
                mGlobal.mGameControlData.ChangeSunBadge(50000, true);
                break;
            case eStoreCommodity.Gold110000:
                mGlobal.mGameControlData.ChangeSunBadge(110000, true);
                break;
            case eStoreCommodity.Gold170000:
                mGlobal.mGameControlData.ChangeSunBadge(170000, true);
                break;
        }

        InitState();
        mGlobalData.SaveData();
        return true;
    }

    /// <summary>
    /// Sets up the confirm panel for one commodity. Example: Gold110000 with Chinese selected sets
    /// the price to 1.99, then overwrites it with 12; the text shows "12.00", the box shows "110K"
    /// and the lock and area roots hide.
    /// </summary>
    protected void ShowBuyUI(eStoreCommodity _type)
    {
        mBuyType = _type;
        switch (mBuyType)
        {
            case eStoreCommodity.Area2:
                mBuyGold = 0.99f;
                break;


            case eStoreCommodity.Area3:
                mBuyGold = 0.99f;
                break;


            case eStoreCommodity.Gold50000:
                mBuyGold = 0.99f;
                break;


            case eStoreCommodity.Gold110000:
                mBuyGold =1.99f;
                break;

            case eStoreCommodity.Gold170000:
                mBuyGold = 2.99f;
                break;
        }

        // The Chinese switch runs after the default one and overwrites the price for every
        // commodity it lists.
        if(mGlobalData.mLanguage == eLanguageStr.Chinese)
        {
            switch (mBuyType)
            {
                case eStoreCommodity.Area2:
                    mBuyGold = 6;
                    break;
                case eStoreCommodity.Area3:
                    mBuyGold = 6;
                    break;
                case eStoreCommodity.Gold50000:
                    mBuyGold = 6;
                    break;
                case eStoreCommodity.Gold110000:
                    mBuyGold = 12;
                    break;
                case eStoreCommodity.Gold170000:
                    mBuyGold = 18;
                    break;
            }
        }

        mUnlockBuyBtn.gameObject.SetActive(true);
        mGrayBtn.SetActive(false);

        // Both area pictures are hidden first so that only the chosen area's picture shows.
        mAeraPic2.SetActive(false);
        mAeraPic3.SetActive(false);

        if (mBuyType == eStoreCommodity.Area2 || mBuyType == eStoreCommodity.Area3)
        {
            if (mBuyType == eStoreCommodity.Area2)
            {
                mAeraPic2.SetActive(true);
            }
            else if (mBuyType == eStoreCommodity.Area3)
            {
                mAeraPic3.SetActive(true);
            }
            mBoxRoot.SetActive(false);
            mLockRoot.SetActive(true);
            mAreaRoot.SetActive(true);
        }
        else
        {
            mBoxRoot.SetActive(true);
            mLockRoot.SetActive(false);
            mAreaRoot.SetActive(false);
            switch (mBuyType)
            {
                case eStoreCommodity.Gold50000:
                    mTextBoxNumber.text = 50 + "K";
                    break;
                case eStoreCommodity.Gold110000:
                    mTextBoxNumber.text = 110 + "K";
                    break;
                case eStoreCommodity.Gold170000:
                    mTextBoxNumber.text = 170 + "K";
                    break;
            }
        }
        // The "f2" format always gives two decimals: 6 shows as "6.00" and 0.99 as "0.99".
        mTextGlodIn.text = mBuyGold.ToString("f2");

        mSecondRoot.SetActive(true);
        // Clears the double-click guard only now, so each opened panel allows exactly one confirm.
        mIsShowBuyScreen = false;

        // Effects and animations left over from an earlier purchase are reset, so the panel opens
        // with idle lock and box.
        mEftBuy_Scene.SetActive(false);
        mEftBuy_Box.SetActive(false);
        LockPlayAniamtion(0);
        BoxPlayAniamtion(0);
    }

    /// <summary>
    /// 0 plays "idle", 1 "dead" and 2 "shake"; any other value plays nothing. The Animation is
    /// looked up under the lock root on every call.
    /// </summary>
    protected void LockPlayAniamtion(int _state)
    {
        UnityEngine.Animation lAni = mLockRoot.FindScriptInChild<Animation>();
        switch (_state)
        { 
            case 0:
                lAni.Play("idle");
                break;
            case 1:
                lAni.Play("dead");
                break;
            case 2:
                lAni.Play("shake");
                break;
        }
    }

    /// <summary>
    /// Same mapping as LockPlayAniamtion, applied to the first Animation under the box root.
    /// </summary>
    protected void BoxPlayAniamtion(int _state)
    {
        UnityEngine.Animation lAni = mBoxRoot.FindScriptInChild<Animation>();
        switch (_state)
        {
            case 0:
                lAni.Play("idle");
                break;
            case 1:
                lAni.Play("dead");
                break;
            case 2:
                lAni.Play("shake");
                break;
        }
    }

    /// <summary>
    /// Must be called when the store is torn down, or the event system keeps a reference to this
    /// object.
    /// </summary>
    public void Destory()
    {
        EventInterface.UnRegistEventListener(this);
    }
}
