/// <summary>
/// Base lifecycle for tasks and threads. Initialize sets UnAwake, and Start, End and Destory set
/// Start, End and Dead; callers poll phase to drive it. Update does nothing here.
/// </summary>
public class PHState
{
    protected eGeneralPhase mGeneralPhase;
    public PHState()
    {
    }

    public eGeneralPhase phase
    {
        get { return mGeneralPhase; }
    }

    public virtual void Initialize()
    {
        mGeneralPhase = eGeneralPhase.UnAwake;
    }

    public virtual void Start()
    {
        mGeneralPhase = eGeneralPhase.Start;
    }
    public virtual void End()
    {
        mGeneralPhase = eGeneralPhase.End;
    }
    public virtual void Destory()
    {
        mGeneralPhase = eGeneralPhase.Dead;
    }

    public virtual void Update()
    {
    }
}
