/// <summary>
/// Base for global services. It stores the service kind and uses its enum value as the priority, so
/// ServiceManager keeps services in enum order. Start, Update and both stage-resource hooks do
/// nothing by default.
/// </summary>
public class ServiceBase
{
    protected eServiceTable mType;                
    protected int mPriorityLevel;               

    public ServiceBase(eServiceTable _table) 
    {
        mType = _table;
        mPriorityLevel = (int)mType;
    }

    public eServiceTable type { get { return mType; } }             
    public int PriorityLevel { get { return mPriorityLevel; } }     

    public virtual void Start() { }                                  
    public virtual void Update() { }                                 

    public virtual void CreateStageRes(StageBase _stage) { }         
    public virtual void CreateStaticStageRes(StageBase _stage) { }  
}
