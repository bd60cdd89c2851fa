/*
 * Runs the preparation stage registered as Prepare. Initialize sets the top mode to Home, queues
 * the prepare map prefab and adds an MHPrePare module, and Start calls two empty hooks before
 * base.Start. ResBack installs a load result in the global cache rather than this stage's cache,
 * then switches to GameRun.
 */
using UnityEngine;
using System;

public class StagePrepare : NormalStageBase
{
    protected MHPrePare mPrePare;
    protected MHGlobalData mGlobalData;

    public StagePrepare() : base(eStageTable.Prepare.ToString())
	{
	}

    public override void Initialize()
    {
        base.Initialize();
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGlobalData.mGameControlData.mGameTopMode = eGameTopMode.Home;
        PreLoadRes();
        
        mPrePare = new MHPrePare();
        AddModuleHandler(mPrePare);
    }

    public override void Start()
    {
        ResourceLoad_Config();
        ResourceLoad_Sound();
        base.Start();
    }

    public void ResBack(ResourceLocalRequest _request)
    {
        MHGlobalRes globalRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
        globalRes.LoadingCache.mResRequest = _request;
        globalRes.LoadingCache.InitDictionary();

        // The switch happens only after the global cache dictionary has been built from the
        // request.
        ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destory()
    {
        base.Destory();
        mPrePare = null;
    }

    private void PreLoadRes()
    {
        mLoadingCache.AddLocal(ResNameTable.Scene_Prefab_PrepareMapRes, ResNameTable.Scene_Prefab_PrepareMapRes);
    }

    private void ResourceLoad_Sound()
    {
    }

    private void ResourceLoad_Config()
    {
    }
}
