/*
 * Owns the global services and passes stage setup and per-frame updates on to them. Init must run
 * first, because it builds the event and timer services that every other method uses. When a stage
 * is filled, each service adds its per-stage interface objects to it, and then the stage
 * initializes them all so their interface methods are registered. Extra services are added by enum
 * value, at most one of each, and kept sorted by priority.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServiceManager
{
    protected ServiceTimeSys mTimerSys;                        
    protected ServiceEventBus mServiceEvent;                   
    protected List<ServiceBase> mServiceList;                

    public ServiceManager()
    {
        mServiceList = new List<ServiceBase>();
    }

    public void Init() 
    {
        mServiceEvent = new ServiceEventBus();
        mServiceEvent.Start();

        mTimerSys = new ServiceTimeSys();
        mTimerSys.Start();
    }

    public void SpealInit()
    {
        mTimerSys.SpealInit();
    }

    public void FillServiceInterfaceToStatge(StageBase _statge) 
    {
        // The event and timer services fill the stage before the listed services do, so their
        // objects come first in the stage's list.
        mServiceEvent.CreateStageRes(_statge);             
        mTimerSys.CreateStageRes(_statge);
        for (int i = 0; i < mServiceList.Count; i++)
        {
            mServiceList[i].CreateStageRes(_statge);
        }

        _statge.InitInterface();
        // The timer service is registered as an event listener after the stage is filled; the
        // static path skips this.
        mTimerSys.Fiex_RegistServerInterface();             
    }

    public void FillServiceInterfaceToStaticStatge(StageBase _statge)
    {
        mServiceEvent.CreateStaticStageRes(_statge);
        mTimerSys.CreateStaticStageRes(_statge);
        for (int i = 0; i < mServiceList.Count; i++)
        {
            mServiceList[i].CreateStaticStageRes(_statge);
        }

        _statge.InitInterface();
    }

    public void StartAllService()
    {
        for (int i = 0; i < mServiceList.Count; i++)
        {
            mServiceList[i].Start();
        }
    }

    public void Update()
    {
        mTimerSys.Update();
        for (int i = 0; i < mServiceList.Count; i++)
        {
            mServiceList[i].Update();
        }
    }

    public void FiexUpdate()
    {
        mTimerSys.FiexUpdate();
    }

    public void AddService(eServiceTable _Service)
    {
        ServiceBase service = null;
        for (int i = 0; i < mServiceList.Count; i++)
        {
            if (mServiceList[i].type == _Service)
            {
                Debug.LogError("The Service Must Uniqueness! : " +  _Service);
                return;
            }
        }
        // Only Resource and LocalResource are built here. Any other value leaves service null, so
        // nothing is added.
        switch ( _Service)
        {
            case eServiceTable.Resource:
                {
                    service = new ServiceResource();
                    break;
                }
            case eServiceTable.LocalResource:
                {
                    service = new ServiceLocalResource();
                    break;
                }
        }
        if (service != null)
        {
            mServiceList.Add(service);
            mServiceList.Sort(SortServiceByPriority);
        }
    }

    /// <summary>
    /// Sorts in ascending order: services with priorities 3 and 1 end up ordered 1, then 3.
    /// </summary>
    private int SortServiceByPriority(ServiceBase _a, ServiceBase _b)
    {
        if (_a.PriorityLevel > _b.PriorityLevel)
        {
            return 1;
        }
        else if (_a.PriorityLevel < _b.PriorityLevel)
        {
            return -1;
        }
        return 0;
    }
}
