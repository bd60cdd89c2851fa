/// <summary>
/// A per-stage service object that registers its own interface methods with Interface on Initialize
/// or ResetInterfaceRes. Destory unregisters them and drops the stage reference. region returns the
/// owning stage's type, or an empty string when there is no stage.
/// </summary>
public class ServiceInterfaceBase : ISimpleState
{
    protected StageBase mStageRoot;

    public ServiceInterfaceBase(StageBase _region)
    {
        mStageRoot = _region;
    }

    public string region
    {
        get
        {
            if (mStageRoot == null)
            {
                return string.Empty;
            }

            return mStageRoot.stageType;
        }
    }

    void CollectInterface()
    {
        Interface.RegisterInterface(this);
    }

    void UnLoadLogicInterfaceAndEvent()
    {
        Interface.UnRegisterInterface(this);
    }

    public virtual void Initialize()
    {
        CollectInterface();
    }

    public void ResetInterfaceRes()
    {
        CollectInterface();
    }

    public virtual void Destory()
    {
        UnLoadLogicInterfaceAndEvent();
        mStageRoot = null;
    }
}
