/*
 * Builds and owns the in-game UI panels under the UI camera's UIRoot. Initialize finds that root.
 * Start instantiates the panels from the GameUIStamp prefabs and hides all of them, then shows the
 * operator and main panels and hooks the per-frame update. Other handlers reach the panels by
 * eUIType through GetUI, ShowUI and HideUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//这个基本上属于通用模块！！
public class MHUIMgr : ModuleHandlerBase
{
    private GameObject mUIRoot;
    private tk2dCamera mUICamera;
    private MHGlobalData mGlobalData;

    /// <summary>
    /// Holds the panels in creation order, which is the order GetUI searches and Update visits
    /// them.
    /// </summary>
    private List<UIEntity> mUIList;

    private void Create()
    {
        LoadResCache mCache = ToolInterface.GetCurretResCahce();
        GameUIStamp mStamp = mCache.GetScript<GameUIStamp>(ResNameTable.UI_Prefab_GameUIRes);

        mUIList = new List<UIEntity>();

        // Each panel follows the same steps: instantiate its prefab, parent it under mUIRoot, wrap
        // it with Create and add it to the list.
        UI_Game_OP mUI_Game_OP = new UI_Game_OP();
        GameObject mGUI_Game_OP = GameObject.Instantiate(mStamp.mOPerator) as GameObject;
        ToolsEx.SetGameObjectParent(mGUI_Game_OP, mUIRoot.transform);
        mUI_Game_OP.Create(mGUI_Game_OP);
        mUIList.Add(mUI_Game_OP);


        UI_Game_MainUI mUIMainUI = new UI_Game_MainUI();
        GameObject mMainUI = GameObject.Instantiate(mStamp.mMainUI) as GameObject;
        ToolsEx.SetGameObjectParent(mMainUI, mUIRoot.transform);
        mUIMainUI.Create(mMainUI);
        mUIList.Add(mUIMainUI);


        UI_Game_ResultEnd mUIEnd = new UI_Game_ResultEnd();
        GameObject mLevelend = GameObject.Instantiate(mStamp.mLevelend) as GameObject;
        ToolsEx.SetGameObjectParent(mLevelend, mUIRoot.transform);
        mUIEnd.Create(mLevelend);
        mUIList.Add(mUIEnd);

        UI_Game_Boss mUIBoss = new UI_Game_Boss();
        GameObject mBossUI = GameObject.Instantiate(mStamp.mBossUI) as GameObject;
        ToolsEx.SetGameObjectParent(mBossUI,mUIRoot.transform);
        mUIBoss.Create(mBossUI);
        mUIList.Add(mUIBoss);

        // Single guide mode adds one guide panel, and a positive mNewGuideIndex adds another from
        // a different prefab; both can apply, giving two UI_Guide entries.
        if (mGlobalData.mLevelPreData.mGuideMode == eGuideType.Single)
        {
            UI_Guide mUIguide = new UI_Guide();
            GameObject mGuideRes = mCache.GetRes(ResNameTable.UI_Prefab_UI_Guide) as GameObject;
            GameObject mGameGuide = GameObject.Instantiate(mGuideRes);
            ToolsEx.SetGameObjectParent(mGameGuide, mUIRoot.transform);
            mUIguide.Create(mGameGuide);
            mUIList.Add(mUIguide);
        }

        if (mGlobalData.mLevelPreData.mNewGuideIndex > 0)
        {
            UI_Guide mUIguide = new UI_Guide();
            GameObject mGuideRes = mCache.GetRes(ResNameTable.UI_Prefab_UI_GuideMut) as GameObject;
            GameObject mGameGuide = GameObject.Instantiate(mGuideRes);
            ToolsEx.SetGameObjectParent(mGameGuide, mUIRoot.transform);
            mUIguide.Create(mGameGuide);
            mUIList.Add(mUIguide);
        }

        //默认配置相关问题
        for (int i = 0; i < mUIList.Count; i++)
        {
            // Each root is activated before its layout width is set and then hidden, so every
            // panel starts hidden with its layout applied.
            mUIList[i].mRoot.SetActive(true);
            mUIList[i].SetLayoutWidth(DisplayTool.mPiexlScale);
            mUIList[i].OnHide();
        }
    }

    private void Update(TimeTick _tt)
    {
        for (int i = 0; i < mUIList.Count; i++)
        {
            mUIList[i].Update();
        }
    }

    /// <summary>
    /// Returns the first panel of the type in creation order, or null if no panel has that type.
    /// </summary>
    public UIEntity GetUI(eUIType _type)
    {
        for (int i = 0; i < mUIList.Count; i++)
        {
            if (mUIList[i].mType == _type)
            {
                return mUIList[i];
            }
        }
        return null;
    }

    public void ShowUI(eUIType _type)
    {
        UIEntity mTempUI = GetUI(_type);
        // A panel is shown only while its root is inactive in the hierarchy, so showing an already
        // visible panel does nothing.
        if (mTempUI != null && mTempUI.mRoot.activeInHierarchy == false)
        {
            mTempUI.OnShow();
        }
    }

    public void HideUI(eUIType _type)
    {
        UIEntity mTempUI = GetUI(_type);
        // Mirrors ShowUI: only a panel active in the hierarchy is hidden, so hiding twice is
        // harmless.
        if (mTempUI != null && mTempUI.mRoot.activeInHierarchy == true)
        {
            mTempUI.OnHide();
        }
    }

    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        EventInterface.RegistEventListener(this);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUICamera = mGlobalData.mUICamera;
        mUIRoot = ToolsEx.FindScriptInChild<Transform>(mUICamera.gameObject, "UIRoot").gameObject;
        mUIRoot.SetActive(true);
    }
    public override void Start()
    {
        base.Start();
        Create();

        ShowUI(eUIType.Game_OP);

        ShowUI(eUIType.Game_MainUI);

        // Update is hooked after Create, so mUIList exists before the first frame tick.
        TimeInterface.AddFrame(Update);
    }

    public override void Destory()
    {
        base.Destory();

        for (int i = 0; i < mUIList.Count; i++)
        {
            // Each panel is hidden before it is destroyed.
            mUIList[i].OnHide();
            mUIList[i].Destory();
        }
        mUIList.Clear();

        EventInterface.UnRegistEventListener(this);
    }

}
