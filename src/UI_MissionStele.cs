/*
 * Shows one mission stele. Init finds its texts, icon, skull tray and six effect objects (the name
 * and explanation texts under the active language variant) and resets it to state 0. SetUpChest
 * binds a MissionTray and switches to state 1 (red, maintype 0) or state 2 (blue, any other
 * maintype). SwtichState turns every effect off, then turns on a "Change" effect when a bound tray
 * is replaced or an "Out" effect otherwise, and shows the skull tray only for positive difficulty.
 * Clear unbinds and returns to state 0.
 */
using UnityEngine;
using DevTools;

public class UI_MissionStele
{
    /// <summary>
    /// DONE matches state 2, the value SwtichState uses for trays whose maintype is not 0.
    /// </summary>
    public class SteleState
    {
        //已推出宝藏任务(蓝色)，可被更高难度的任务替换
        public const int DONE = 2;
    }

    public GameObject mRoot;

    protected tk2dTextMesh mTextContext;
    protected tk2dSprite mIconShow;

    protected GameObject mSkullTray;

    protected GameObject mRedFace;

    protected tk2dTextMesh mDifText;

    protected tk2dTextMesh mNameText;

    public MissionTray mMissionTray;

    /// <summary>
    /// 0 means no tray, 1 red, 2 blue; read from outside through State.
    /// </summary>
    protected int mState;

    /// <summary>
    /// Copied from the tray's outDiff; zero or below hides the skull tray.
    /// </summary>
    public int mDiffiect;

    /// <summary>
    /// SetActive keeps the old value to tell whether the stele has just become active.
    /// </summary>
    public bool mActivate;

    public bool mIsCompleted;

    protected GameObject mEft_Complete;
    protected GameObject mEft_renwu_red_Change;
    protected GameObject mEft_renwu_blue_Change;
    protected GameObject mEft_renwu_blue_Out;
    protected GameObject mEft_renwu_red_Out;
    protected GameObject mEft_renwu_Eye;

    public int State
    {
        get
        {
            return mState;
        }
    }

    public void Init(GameObject _root)
    {
        mRoot = _root;
        mIconShow = mRoot.FindScriptInChild<tk2dSprite>("IconShow");
        mSkullTray = mRoot.FindScriptInChild<Transform>("SkullTray").gameObject;
        mDifText = mRoot.FindScriptInChild<tk2dTextMesh>("DifText");
        mRedFace = mRoot.FindScriptInChild<Transform>("RedFace").gameObject;

        //界面多国语言支持
        LanguageSwitch lLanguageSwitch = mRoot.FindScriptInChild<LanguageSwitch>("TextSwitch");
        GameObject lActiveObj = lLanguageSwitch.GetActiveObj();

        mNameText = lActiveObj.FindScriptInChild<tk2dTextMesh>("NameText");
        mTextContext = lActiveObj.FindScriptInChild<tk2dTextMesh>("ExpText");
        mTextContext.text = string.Empty;
        mIconShow.gameObject.SetActive(false);
        mNameText.text = string.Empty;

        mEft_Complete = mRoot.FindScriptInChild<Transform>("renwu_Complete").gameObject;
        mEft_renwu_red_Change = mRoot.FindScriptInChild<Transform>("renwu_red_Change").gameObject;
        mEft_renwu_blue_Change = mRoot.FindScriptInChild<Transform>("renwu_blue_Change").gameObject;
        mEft_renwu_blue_Out = mRoot.FindScriptInChild<Transform>("renwu_blue_Out").gameObject;
        mEft_renwu_red_Out = mRoot.FindScriptInChild<Transform>("renwu_red_Out").gameObject;
        mEft_renwu_Eye = mRoot.FindScriptInChild<Transform>("renwu_Eye").gameObject;

        // mDiffiect is still 0 here, so the skull tray starts hidden and no effect is on.
        SwtichState(0, false);

        mIsCompleted = false;
    }

    /// <summary>
    /// Does nothing if the root has no Animation; otherwise plays "dead", starts the complete
    /// effect and hides both texts.
    /// </summary>
    public void PlayCompelete()
    {
        Animation lAni = mRoot.FindScriptInChild<Animation>();
        if (lAni != null)
        {
            lAni.Play("dead");
            mEft_Complete.SetActive(true);
            ToolsEx.SetObjParticleSystemEnable(true, mEft_Complete);

            mNameText.gameObject.SetActive(false);
            mTextContext.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off all six effects; SwtichState calls it first so at most one color effect is on at a
    /// time.
    /// </summary>
    protected void SetAllEffectEnable()
    {
        mEft_Complete.SetActive(false);
        mEft_renwu_red_Change.SetActive(false);
        mEft_renwu_blue_Change.SetActive(false);
        mEft_renwu_blue_Out.SetActive(false);
        mEft_renwu_red_Out.SetActive(false);
        mEft_renwu_Eye.SetActive(false);
    }

    /// <summary>
    /// Refreshes only the explanation text and does nothing while no tray is bound.
    /// </summary>
    public void UpdateData()
    {
        if (mMissionTray == null) return;
        mTextContext.text = mMissionTray.GetCurrentExplain(0);
    }

    /// <summary>
    /// lA records whether a tray was already bound, so replacing a tray plays the "Change" effect
    /// while a first binding plays "Out".
    /// </summary>
    public void SetUpChest(MissionTray _tray)
    {
        bool lA = false;
        if (mMissionTray != null)
        {
            lA = true;
        }
        mMissionTray = _tray;
        mTextContext.text = mMissionTray.GetCurrentExplain(0);
        mNameText.text = mMissionTray.GetName();
        // Set before SwtichState because SwtichState reads mDiffiect to show or hide the skull
        // count.
        mDiffiect = mMissionTray.mConfig.outDiff;
        if (mMissionTray.mConfig.maintype == 0)
        {
            SwtichState(1, lA);
            mRedFace.SetActive(true);
        }
        else
        {
            SwtichState(2, lA);
            mRedFace.SetActive(false);
        }

        // The icon sprite is named after the condition id, for example id 12 selects sprite "12".
        if (mMissionTray.mCurrectCondition != null)
        {
            int idex = mMissionTray.mCurrectCondition.id;
            mIconShow.gameObject.SetActive(true);
            mIconShow.SetSprite(idex.ToString());
        }
    }

    public void Destory()
    { 
        
    }

    public void Clear()
    {
        mMissionTray = null;
        mTextContext.text = string.Empty;
        mDiffiect = 0;
        // mDiffiect is zeroed first so the state switch hides the skull tray.
        SwtichState(0, false);
        SetActive(false);
    }

    /// <summary>
    /// A previously inactive stele that is activated reads mMissionTray.mConfig, so a tray must be
    /// bound before SetActive(true). Activation always shows the eye effect.
    /// </summary>
    public void SetActive(bool _isActive)
    {
        bool lA = mActivate;
        mActivate = _isActive;

        #region 动态决定MissionStele激活状态

        if (_isActive)
        {
            //未被激活且为mission类型，播动画
            if (!lA && mMissionTray.mConfig.maintype == 0)
            {
                SwtichState(1, true);
            }

            //激活了播眼睛特效
            mEft_renwu_Eye.SetActive(true);
        }

        #endregion
    }

    /// <summary>
    /// States other than 1 and 2 leave every effect off; the skull tray is updated for all states.
    /// </summary>
    protected void SwtichState(int _state, bool _isChange)
    {
        mState = _state;
        SetAllEffectEnable();
        switch (_state)
        {
            case 1:
                if (_isChange)
                {
                    mEft_renwu_red_Change.SetActive(true);
                }
                else
                {
                    mEft_renwu_red_Out.SetActive(true);
                }

                break;
            case 2:
                if (_isChange)
                {
                    mEft_renwu_blue_Change.SetActive(true);
                }
                else
                {
                    mEft_renwu_blue_Out.SetActive(true);
                }
                break;
        }

        if (mDiffiect <= 0)
        {
            mSkullTray.SetActive(false);
        }
        else
        {
            mSkullTray.SetActive(true);
            mDifText.text = mDiffiect.ToString();
        }
    }
}
