/*
 * Gives stages access to event buses. Every static stage receives the one shared interface built
 * over a single EventBus at construction. Each ordinary stage gets its own interface over a new
 * EventBus, so its events stay separate. Start and Update do nothing.
 */
using UnityEngine;

public class ServiceEventBus : ServiceBase
{
    protected EventBus mEventBus;
    protected SIResourceBinary mCollectionData;
    protected SIEventBusStaticInterface mStaticInterface;



    public ServiceEventBus()
        : base(eServiceTable.EventBus)
    {
        mEventBus = new EventBus();
        mStaticInterface = new SIEventBusStaticInterface();
        mStaticInterface.Init(mEventBus);
        mStaticInterface.Initialize();
    }

    public override void Start()
    { }

    public override void Update()
    { }

    private SIEventBusInterface CreateSIEventBus(StageBase _region)
    {
        EventBus mBus = new EventBus();
        SIEventBusInterface mInterface = new SIEventBusInterface(_region);
        mInterface.Init(mBus);

        return mInterface;
    }

    public override void CreateStageRes(StageBase _stage)
    {
        _stage.AddServiceRes(CreateSIEventBus(_stage));
    }

    public override void CreateStaticStageRes(StageBase _stage)
    {
        _stage.AddServiceRes(mStaticInterface);
    }
}
