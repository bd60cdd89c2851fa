/*
 * Global timer service that drives the shared TimerSys, one static timer interface, and one
 * SITimerInterface per normal stage. A stage interface is created when its stage is filled and
 * destroyed when a Base_StageEnd event names that stage. Update ticks the shared system first,
 * then the static interface, then each stage interface. FiexUpdate reaches only the stage
 * interfaces.
 */
using System.Collections.Generic;

public class ServiceTimeSys : ServiceBase
{
    protected TimerSys mTimerSys;
    protected List<SITimerInterface> mTimerList;
    protected SITimerStaticInterface mTimerStaticInterface;
    public ServiceTimeSys() : base(eServiceTable.Timer)
    {
        mTimerSys = TimeInterface.instance;
        mTimerList = new List<SITimerInterface>();
        mTimerStaticInterface = new SITimerStaticInterface();

        // Registers as a global listener at construction. Fiex_RegistServerInterface adds another
        // registration after each stage fill.
        EventInterface.RegistEventListenerGlobal(this);
    }

    public void SpealInit()
    {
        mTimerSys.SpealInit();
    }

    [EventMethod(eGlobalGameEvent.Base_StageEnd)]
    protected void EndEvent(Event_Stage_Destory _event)
    {
        for (int i = 0; i < mTimerList.Count; i++)
        {
            if (_event.mStage == mTimerList[i].region)
            {
                mTimerList[i].Destory();
                mTimerList.RemoveAt(i);
                // Steps back after RemoveAt so the element that shifted into slot i is also
                // checked.
                i--;
            }
        }
    }

    public override void Start()
    {
        
    }

    public override void Update()
    {
        mTimerSys.Update();
        mTimerStaticInterface.Update();
        for (int i = 0; i < mTimerList.Count; i++)
        {
            mTimerList[i].Update();
        }
    }

    public void FiexUpdate()
    {
        for (int i = 0; i < mTimerList.Count; i++)
        {
            mTimerList[i].FiexUpdate();
        }
    }

    SITimerInterface CreateSIEventBus(StageBase _region)
    {
        SITimerInterface resTemp = new SITimerInterface(_region);
        mTimerList.Add(resTemp);
        return resTemp;
    }

    public override void CreateStageRes(StageBase _stage)
    {
        _stage.AddServiceRes(CreateSIEventBus(_stage));
    }

    public override void CreateStaticStageRes(StageBase _stage)
    {
        _stage.AddServiceRes(mTimerStaticInterface);
    }

    public void Fiex_RegistServerInterface()
    {
        EventInterface.RegistEventListener(this);
    }
}
