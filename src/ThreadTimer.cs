/// <summary>
/// 进度条等待时间
/// </summary>
public class ThreadTimer : ThreadBase
{
    private float mTime;
    private TimeTick mTimeT;

    public ThreadTimer(float _time)
    {
        mTime = _time;
    }

    /// <summary>
    /// A new tick is built on each Initialize with this object's callback, and it starts counting
    /// only when the step starts.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        mTimeT = new TimeTick();
        mTimeT.Init(mTime, TimeCallBack, 1, false);
    }

    /// <summary>
    /// Callback handed to the tick; it ends the step so its row moves on.
    /// </summary>
    private void TimeCallBack(TimeTick _tick)
    {
        End();
    }

    public override void Start()
    {
        base.Start();
        mTimeT.Start();
    }

    public override void End()
    {
        base.End();
    }

    public override void Destory()
    {
        base.Destory();
        mTimeT = null;
    }

    public override void Update()
    {
        mTimeT.Update();
    }
}
