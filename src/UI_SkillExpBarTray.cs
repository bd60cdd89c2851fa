/*
 * Shows one skill group as an info bar. SetUpChest finds widgets by name, then shows the group's
 * highest skill with its level. When GetTheHighSkill returns null, it shows the group's first
 * entry with a lock overlay and no level instead.
 */
using UnityEngine;


public class UI_SkillExpBarTray 
{
    public GameObject mRoot;
    protected tk2dTextMesh mTextName;
    protected tk2dTextMesh mTextContext;
    public tk2dSprite mIconShow;
    protected GameObject mLockRoot;
    protected tk2dTextMesh mText_Level;
    //mSkillGroup
    public SkillGroupTray mSkillGroup;


    public void SetUpChest(GameObject _root, SkillGroupTray _group)
    {
        mRoot = _root;
        LanguageSwitch uiswitch = mRoot.FindScriptInChild<LanguageSwitch>("TextSwitch");
        GameObject activeObj = uiswitch.GetActiveObj();

        mTextName = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Name");
        mTextContext = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Context");
        mText_Level = activeObj.FindScriptInChild<tk2dTextMesh>("Text_Level");
        mIconShow = mRoot.FindScriptInChild<tk2dSprite>("IconShow");

        mLockRoot = mRoot.FindScriptInChild<Transform>("LockRoot").gameObject;

        mSkillGroup = _group;
        mLockRoot.SetActive(false);
        SkillSingleTray skillnow = mSkillGroup.GetTheHighSkill();
        MHGlobalData global = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // A null highest skill shows the lock and falls back to entry 0 for the name and text, so
        // the group's skill list must not be empty.
        if (skillnow == null)
        {
            mLockRoot.SetActive(true);
            skillnow = mSkillGroup.mSkillList[0];
            mText_Level.gameObject.SetActive(false);
        }
        else
        {
            mText_Level.gameObject.SetActive(true);
            // The level is the entry's position within its group, as reported by
            // GetSkillSingleLevel, and its prefix follows the language setting.
            int level = mSkillGroup.GetSkillSingleLevel(skillnow.mConfig.id);
            if (global.mLanguage == eLanguageStr.Chinese)
            {
                mText_Level.text = "等级." + level;
            }
            else
            {
                mText_Level.text = "Lv." + level;
            }
           
        }

        if (global.mLanguage == eLanguageStr.Chinese)
        {
            mTextName.text = skillnow.mConfig.skill_name_ch;
            mTextContext.text = skillnow.mConfig.explain_Ch;
        }
        else
        {
            mTextName.text = skillnow.mConfig.skill_name;
            mTextContext.text = skillnow.mConfig.explain_En;
        }

        // The icon sprite is named by the group's enum value written as an integer.
        int showid = (int)mSkillGroup.mSkillenum;
        mIconShow.SetSprite(showid.ToString());

    }





}
