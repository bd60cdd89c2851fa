/// <summary>
/// Base for resource service interfaces. It holds the ResourceManager set by Init and an mIsLock
/// flag that subclasses set once destroyed.
/// </summary>
public class SIResourceBase : ServiceInterfaceBase
{
    protected ResourceManager mManager;

    protected bool mIsLock;

    public SIResourceBase(StageBase _region) :base(_region)
    {
        mIsLock = false;
    }

    public virtual int resourceCount { get { return 0; } }

    public virtual void Init(ResourceManager ResMgr)
    {
        mManager = ResMgr;
    }

    public override void Destory()
    {
        base.Destory();
        mManager = null;
    }
}
