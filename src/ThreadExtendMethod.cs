/// <summary>
/// 扩展方法进度单位
/// </summary>
public class ThreadExtendMethod : ThreadBase
{
    protected ThreadExtendMethodStart mStart;
    protected ThreadExtendMethodUpdate mUpdate;

	/// <summary>
	/// Wraps two delegates: mStart runs once on Start, and mUpdate is polled on each Update until
	/// it returns true.
	/// </summary>
	public ThreadExtendMethod(ThreadExtendMethodStart _Start,ThreadExtendMethodUpdate _update)
    {
        mStart = _Start;
        mUpdate = _update;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
        if (mStart != null)
        {
            mStart();
        }
    }

    public override void End()
    {
        base.End();
    }

    public override void Destory()
    {
        base.Destory();
    }

    public override void Update()
    {
        // Without an update delegate the step ends on its first Update, after mStart, if any, has
        // already run.
        if (mUpdate != null)
        {
            bool _re = mUpdate();
            if (_re)
            {
                End();
            }
        }
        else
        {
            End();
        }
    }
}
