/*
 * Sets up the gameplay stage registered as GameRun. Initialize sets the top mode to Game and adds
 * seven module handlers in a fixed order. It then queues the game UI prefab, plus the guide prefab
 * in single guide mode and the multi-guide prefab when mNewGuideIndex is above zero.
 */
using UnityEngine;
using System;

public class StageStart : NormalStageBase
{
    private MHGame mGame;
    private MHMap mMap;
    private MHUnit mUnit;
    private MHUIMgr mUIMgr;
    private MHCameraMove mCameramove;
    private MHColliderValue mColliderValue;
    private MHSkillMgr mSkillMgr;

    public StageStart()
        : base(eStageTable.GameRun.ToString())
    {
	}

    public override void Initialize()
	{
        base.Initialize();

        MHGlobalData globalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        globalData.mGameControlData.mGameTopMode = eGameTopMode.Game;
        mMap = new MHMap();
        AddModuleHandler(mMap);

        mUnit = new MHUnit();
        AddModuleHandler(mUnit);

        mUIMgr = new MHUIMgr();
        AddModuleHandler(mUIMgr);

        mCameramove = new MHCameraMove();
        AddModuleHandler(mCameramove);

        mColliderValue = new MHColliderValue();
        AddModuleHandler(mColliderValue);

        mGame = new MHGame();
        AddModuleHandler(mGame);

        mSkillMgr = new MHSkillMgr();
        AddModuleHandler(mSkillMgr);

        mLoadingCache.AddLocal(ResNameTable.UI_Prefab_GameUIRes, ResNameTable.UI_Prefab_GameUIRes);

        // StagePaper sets Single guide mode on a first run, so that run also loads UI_Guide; both
        // guide prefabs are queued when both tests hold.
        if (globalData.mLevelPreData.mGuideMode == eGuideType.Single)
        {
            mLoadingCache.AddLocal(ResNameTable.UI_Prefab_UI_Guide, ResNameTable.UI_Prefab_UI_Guide);                
        }
        if (globalData.mLevelPreData.mNewGuideIndex > 0)
        {
            mLoadingCache.AddLocal(ResNameTable.UI_Prefab_UI_GuideMut, ResNameTable.UI_Prefab_UI_GuideMut);
        }
	}

    private void PreLoadRes()
    {
    }

    public override void Start()
    {
        ResourceLoad_Sound();
        base.Start();
    }

    private void ResourceLoad_Sound()
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destory()
    {
        base.Destory();
        // The module references are cleared here only after base.Destory has run.
        mGame = null;
        mMap = null;
        mUnit = null;
        mUIMgr = null;
        mCameramove = null;
        mColliderValue = null;
        mSkillMgr = null;
    }
}
