/// <summary>
/// 时间进度的步骤单位
/// </summary>
public class TaskTimer : TaskBase
{
    private float mTime;
    private TimeTick mTimeT;
    public TaskTimer(float _time)
    {
        mTime = _time;
    }

    /// <summary>
    /// The tick is built when the task is pushed, because TaskPipe.Push calls Initialize; it is
    /// started only when the task starts.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        mTimeT = new TimeTick();
        mTimeT.Init(mTime, TimeCallBack, 1,false);
    }

    /// <summary>
    /// Callback handed to the tick; it ends the task so the pipe removes it.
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

    public override void Update()
    {
        mTimeT.Update();
    }

    public override void Destory()
    {
        base.Destory();
        mTimeT.Destory();
        mTimeT = null;
    }
}
