/*
 * Sets up the stage named Static, which owns the global modules. Initialize adds MHGlobalData and
 * MHGlobalRes, the handlers that other stages fetch through GetGlobleMoudleHandler. The
 * constructor registers for global events, and both event handlers only log.
 */
using UnityEngine;

public class StaticStage : StaticStageBase
{

    public StaticStage()
        : base(eStageTable.Static.ToString())
    {
        EventInterface.RegistEventListenerGlobal(this);
	}

    protected void Init()
    {
        MHGlobalData gdMgr = new MHGlobalData();
        AddModuleHandler(gdMgr);
        MHGlobalRes resGdMgr = new MHGlobalRes();
        AddModuleHandler(resGdMgr);
    }

    [EventMethod(typeof(Event_NetProgress_End))]
    protected void EndEvent(Event_NetProgress_End _event)
    {
        Debug.Log("Event_NetProgress_End:");
    }

    [EventMethod(typeof(Event_Stage_Switch))]
    protected void EndEvent(Event_Stage_Switch _event)
    {
        Debug.Log("Event_Stage_Switch:");
    }

    public override void Update()
    {
    }

    public override void Initialize()
    {
        base.Initialize();
        // Init runs after base.Initialize, so both modules are added once the base setup is done.
        Init();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Destory()
    {
        base.Destory();
    }
}
