/*
 * Builds and runs the game's logic processes. Initialize creates a LogicProcessMgr and adds the
 * general handler, then the guide handler in single guide mode or the game-process handler
 * otherwise, then the shoot strategy, and initializes them all. Only one of mGLP_Guide and
 * mGLP_GameProcess is ever created, and the other stays null. Start starts every process,
 * initializes the challenge manager and hooks Update into the per-frame timer, which forwards each
 * frame to the manager.
 */
using UnityEngine;
using System;

public class MHGame : ModuleHandlerBase
{
    protected LogicProcessMgr mGLPMgr;
    
    public GLP_GeneralHandler mGLP_General;

    public GLP_GameProcessHandler mGLP_GameProcess;

    public GLP_ShootStrategy mShootStrategy;
    public ChallengeMgr mChallengeMgr;

    public GLP_GuideHandler mGLP_Guide;
    

    private void Update(TimeTick _tt)
    {
        mGLPMgr.Update();
    }

    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);

        mGLPMgr = new LogicProcessMgr();
        
        mGLP_General = new GLP_GeneralHandler();
        mGLPMgr.AddGLP(mGLP_General);
        MHGlobalData tGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        if (tGlobal.mLevelPreData.mGuideMode == eGuideType.Single)
        {
            mGLP_Guide = new GLP_GuideHandler();
            mGLPMgr.AddGLP(mGLP_Guide);
        }
        else
        {
            mGLP_GameProcess = new GLP_GameProcessHandler();
            mGLPMgr.AddGLP(mGLP_GameProcess);
        }

        mShootStrategy = new GLP_ShootStrategy();
        mGLPMgr.AddGLP(mShootStrategy);

        mGLPMgr.InitializeAllGlp();

        mChallengeMgr = new ChallengeMgr();
        EventInterface.RegistEventListener(this);
    }

    public override void Start()
    {
        base.Start();

        mGLPMgr.StartAllGlp();
        mChallengeMgr.Init();

        TimeInterface.AddFrame(Update);
    }

    public override void Destory()
    {
        base.Destory();
        
        mGLPMgr.Destory();
        mGLPMgr = null;
        mChallengeMgr.Destory();
        mChallengeMgr = null;
        EventInterface.UnRegistEventListener(this);
    }
}
