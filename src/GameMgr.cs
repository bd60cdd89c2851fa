/*
 * Configures the GameManager. Initialize adds the local resource service and registers five stage
 * classes under eStageTable names, plus a static stage and a load stage. Start enters the Logo
 * stage.
 */
using UnityEngine;

public class GameMgr :GameManager
{
    public GameMgr()
    { }

    public override void Initialize()
    {
        base.Initialize();
        //service

        AddService(eServiceTable.LocalResource);

        //state

        this.RegisterStage<StageStart>(eStageTable.GameRun.ToString());
        this.RegisterStage<StagePrepare>(eStageTable.Prepare.ToString());
        this.RegisterStage<StageLogo>(eStageTable.Logo.ToString());
        // Keys and classes differ here: StagePaper is registered under the Start key and
        // StageStart under GameRun, and StartStage is called with these key strings.
        this.RegisterStage<StagePaper>(eStageTable.Start.ToString());
        this.RegisterStage<StageHead>(eStageTable.Head.ToString());
        AddStaticStage(new StaticStage());
        AddLoadStage(new LoadStage());
    }

    public override void Start()
    {
        base.Start();
        StartStage(eStageTable.Logo.ToString());
    }

}
