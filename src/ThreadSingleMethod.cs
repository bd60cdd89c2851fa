/// <summary>
/// 单帧执行进度条
/// </summary>
public class ThreadSingleMethod : ThreadBase
{
    protected ThreadExtendMethodStart mStart;

    public ThreadSingleMethod(ThreadExtendMethodStart _Start)
    {
        mStart = _Start;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Runs mStart once on Start. The step stays in Start until its first Update ends it, so it
    /// always lasts one Update.
    /// </summary>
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

    /// <summary>
    /// Ends unconditionally, whatever mStart did.
    /// </summary>
    public override void Update()
    {      
        End();
    }
}
