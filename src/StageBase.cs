/*
 * A stage holds its module handlers and the service interface objects added by ServiceManager. It
 * moves through the states None, Wait, Active, HangUp, Quit and End as its lifecycle methods are
 * called. Each lifecycle call sets the state and forwards to every module handler in list order.
 * The stage registers its interface methods on construction, drops them on Pause, and registers
 * itself and its handlers again on Recover. Destory announces the stage's end, then destroys the
 * handlers and service objects and nulls both lists, so the stage cannot be reused.
 */
using System.Collections.Generic;

public class StageBase : IStateBase
{
    protected eStageState mState;              
    protected string mStageType;                                               
    protected List<ServiceInterfaceBase> mServiceInterfaceList;                   
    protected List<ModuleHandlerBase> mModuleHandlerList;                          

    public StageBase(string _type)
    {
        mStageType = _type;
        mServiceInterfaceList = new List<ServiceInterfaceBase>();              
        mModuleHandlerList = new List<ModuleHandlerBase>();                    
        mState = eStageState.None;
        Interface.RegisterInterface(this);
    }

    public string stageType { get { return mStageType; } }          
    public eStageState state { get { return mState; } }             

    [InterfaceMethod]
    protected void GetNowState(IT_Stage_GetState _its)
    {
        _its.rState = mState;
    }

    public virtual void AddModuleHandler(ModuleHandlerBase _moduleh)
    {
        mModuleHandlerList.Add(_moduleh);
        // The handler is registered as soon as it is added, before InitializeMoudle runs.
        Interface.RegisterInterface(_moduleh);
    } 

    void DeleteAllModule()
    {
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            Interface.UnRegisterInterface(mModuleHandlerList[i]);
            mModuleHandlerList[i].Destory();
        }
        mModuleHandlerList.Clear();
        mModuleHandlerList = null;
    }

    public virtual void AddServiceRes(ServiceInterfaceBase _service)
    {
        mServiceInterfaceList.Add(_service); 
    }                                         

    /// <summary>
    /// Clears the list without destroying its objects, unlike DeleteAllServiceRes.
    /// </summary>
    public void RemoveAllServiceRes()
    {
        mServiceInterfaceList.Clear();
    }                             

    public void InitInterface()
    {
        for (int i = 0;i< mServiceInterfaceList.Count;i++)
        {
            mServiceInterfaceList[i].Initialize();
        }
    }

    protected void DeleteAllServiceRes()
    {
        for (int i = 0; i < mServiceInterfaceList.Count; i++)
        {
            mServiceInterfaceList[i].Destory();
        }
        mServiceInterfaceList.Clear();
        mServiceInterfaceList = null;
    }                

    public virtual void Update() { }

    public virtual void Initialize()
    {
        mState = eStageState.Wait;
    }

    /// <summary>
    /// Passes this stage to each handler. This is separate from Initialize, which only sets the
    /// Wait state.
    /// </summary>
    public void InitializeMoudle()
    {
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            mModuleHandlerList[i].Initialize(this);
        }
    }

    public virtual void Start()
    {
        mState = eStageState.Active;
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            mModuleHandlerList[i].Start();
        }
    }

    public virtual void Pause()
    {
        mState = eStageState.HangUp;
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            mModuleHandlerList[i].Pause();
        }
        // Only the stage itself is unregistered here; its handlers are not.
        Interface.UnRegisterInterface(this);
    }

    public virtual void Recover()
    {
        mState = eStageState.Active;
        Interface.RegisterInterface(this);
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            Interface.RegisterInterface(mModuleHandlerList[i]);
            mModuleHandlerList[i].Recover();
        }
    }

    public virtual void Quit()
    {
        mState = eStageState.Quit;
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            mModuleHandlerList[i].Quit();
        }
    }

    public virtual void Exit()
    {
        mState = eStageState.End;
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            mModuleHandlerList[i].Exit();
        }
    }

    public virtual void Destory()
    {
        // The event is broadcast first, while the modules and service objects still exist.
        // ServiceTimeSys handles it by destroying this stage's timer interface.
        EventInterface.BroadCastEvent(typeof(Event_Stage_Destory),mStageType);
        DeleteAllModule();
        DeleteAllServiceRes();
        Interface.UnRegisterInterface(this);
    }
}
