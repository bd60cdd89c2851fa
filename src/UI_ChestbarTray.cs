/*
 * Shows one mission as a clickable bar. SetUpChest finds its child widgets by name, fills the
 * fixed texts from the mission config and reward, and binds the click to the given callback, which
 * receives this tray. UpdateData then sets the explanation and the done or pending look from the
 * mission's current state, and can be called again to refresh. Destory drops the text references
 * and destroys the root object.
 */
using UnityEngine;

/// <summary>
/// The callback receives the clicked bar, so one handler can serve many bars.
/// </summary>
public delegate void ChestbarClick(UI_ChestbarTray _tray);
public class UI_ChestbarTray 
{
    public GameObject mRoot;
    protected tk2dUIItem mUIItem;
    protected tk2dTextMesh mTextName;
    protected tk2dTextMesh mTextContext;
    protected tk2dTextMesh mTextAchievement;
    protected tk2dTextMesh mTextValue;
    public tk2dSprite mIconShow;
    //视情况缺失挂进
    protected GameObject mGlodShow;
    protected GameObject mBackDone;
    protected GameObject mBackNormal;
    protected GameObject mGlodCoinBack;
    protected GameObject mDiffRoot;
    protected tk2dTextMesh mText_Dif;
    //关联的任务
    public MissionTray mMissionTray;
    protected ChestbarClick mCleckEevent;
    protected GameObject mIconCompelete;
    
    public void SetUpChest(GameObject _root, MissionTray _tray, ChestbarClick _click)
    {
        mRoot = _root;
        // Texts come from the active child of the language switch, while icons and backgrounds sit
        // directly under the root.
        LanguageSwitch uiswitch= mRoot.FindScriptInChild<LanguageSwitch>("TextSwitch");
        GameObject activeObj= uiswitch.GetActiveObj();

        mTextName = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Name");
        mTextContext = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Context");
        mTextValue = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Value");
        mIconShow = mRoot.FindScriptInChild<tk2dSprite>("IconShow");
        mTextAchievement = mRoot.FindScriptInChild<tk2dTextMesh>("Text_Achievement");
        mGlodShow = mRoot.FindScriptInChild<Transform>("GlodShow").gameObject;

        mDiffRoot = mRoot.FindScriptInChild<Transform>("DiffRoot").gameObject;
        mText_Dif = mRoot.FindScriptInChild<tk2dTextMesh>("Text_Dif");

        mBackDone = mRoot.FindScriptInChild<Transform>("Back_Done").gameObject;
        mBackNormal = mRoot.FindScriptInChild<Transform>("Back_Normal").gameObject;
        mGlodCoinBack = mRoot.FindScriptInChild<Transform>("GlodCoinBack").gameObject;
        mIconCompelete = mRoot.FindScriptInChild<Transform>("Icon_Compelete").gameObject;
        mMissionTray = _tray;
        mCleckEevent = _click;
        mTextName.text = mMissionTray.GetName();
        mUIItem = mRoot.GetComponent<tk2dUIItem>();
        //按钮绑定
        mUIItem.OnClick +=delegate(){
                                        ClickBtnEvent();
        };
        mTextAchievement.text = mMissionTray.mConfig.achieve.ToString();
        //任务奖励确认
        if (mMissionTray.mConfig.reward > 0)
        {
            // Integer division of the reward id by ten gives both the icon sprite name and the
            // skill group. For example, reward 1234 shows sprite "123", looks up group 123 and
            // labels the level of entry 1234 within it.
            int iconId = mMissionTray.mConfig.reward / 10;
            mIconShow.SetSprite(iconId.ToString());
            mIconShow.gameObject.SetActive(true);
            mGlodShow.SetActive(false);
            MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            SkillGroupTray sontray= global .mSkillSystemMgr .GetSkillGroupTray((eSkillConfig)iconId );
            int skilllevel=sontray.GetSkillSingleLevel (mMissionTray.mConfig.reward);
            if (global.mLanguage == eLanguageStr.Chinese)
            {
                mTextValue.text = "等级."+ skilllevel.ToString();
            }
            else
            {
                mTextValue.text = "Lv." + skilllevel.ToString();
            }
        }
        else
        {
            // Without a skill reward, the bar shows the sun badge amount instead of an icon.
            mIconShow.gameObject.SetActive(false);
            mGlodShow.SetActive(true);
            int gold=mMissionTray.mConfig.sunbadge ;
            mTextValue.text = gold.ToString() ;
        }
        mGlodCoinBack.SetActive(false);
        // The coin backing is shown only for skill rewards.
        if (mMissionTray.mConfig.reward>0)
        {
            mGlodCoinBack.SetActive(true);
        }
        UpdateData();
    }

    public void UpdateData()
    {
        MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        int glod = global.mGameControlData.mSunBadge;
        int needGold=(int)mMissionTray .mConfig .value1;
        int typenum=0;
        // Explanation variant 1 is used only when the current condition has id 2000000 and the
        // player already holds at least value1 badges; otherwise variant 0 is used.
        if (mMissionTray.mCurrectCondition != null && mMissionTray.mCurrectCondition.id == 2000000 && needGold <=glod)
        {
            typenum = 1;
        }
        mTextContext.text = mMissionTray.GetCurrentExplain(typenum);
        // A negative mission state shows the completed look and hides the achievement and
        // difficulty. Otherwise the normal look is shown, with the difficulty badge only when both
        // the current condition type and the config's outDiff are positive.
        if (mMissionTray.mMissionState < 0)
        {
            mBackNormal.SetActive(false);
            mBackDone.SetActive(true);
            mDiffRoot.SetActive(false);
            mIconCompelete.SetActive(true);
            mTextAchievement.gameObject.SetActive(false);
            mGlodCoinBack.SetActive(false);
        }
        else
        {
            mBackNormal.SetActive(true);
            mBackDone.SetActive(false);
            mDiffRoot.SetActive(false);
            mIconCompelete.SetActive(false);
            mTextAchievement.gameObject.SetActive(true);
            if (mMissionTray.mCurrectCondition != null && mMissionTray.mCurrectCondition.type > 0)
            {

                int outdiff = mMissionTray.mConfig.outDiff;

                if (outdiff > 0)
                {
                    mDiffRoot.SetActive(true);
                    mText_Dif.text = outdiff.ToString();
                }
               
            }
        }
    }
    protected void ClickBtnEvent()
    {
        mCleckEevent(this);
    }
    /// <summary>
    /// Clears the text references and destroys the root; Unity removes the object at the end of the
    /// current frame.
    /// </summary>
    public void Destory()
    {
        mTextName = null;
        mTextContext = null;
        mTextAchievement = null;
        mIconShow = null;
        GameObject.Destroy(mRoot);
    }
}
