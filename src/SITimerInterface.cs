/// <summary>
/// Exposes TimerTickSys operations as interface methods: adding a timed tick with interval,
/// callback, count and a fixed-time flag, and getting a thread pipe. Only the stage variant can add
/// a fixed-frame tick. The static variant is built with no stage and is shared by static stages.
/// </summary>
public class SITimerInterface : TimerTickSys
{
    public SITimerInterface(StageBase _region) : base(_region){ }

    [InterfaceMethod]
    protected void IAddTimer(IT_Timer_AddTimer _interface)
    {
        AddTimerTick(_interface.mTickTime, _interface.mCallBack, _interface.mCount, _interface.misSolidTime);
    }

    [InterfaceMethod]
    protected void IGetThread(IT_Timer_AddThreadPipe _interface)
    {
        _interface.rThreadPipe = GetThreadPipe();
    }

    [InterfaceMethod]
    protected void IAddFiexFrame(IT_Timer_AddFiexFrame _interface)
    {
        AddFiexFrameTick(_interface.mCallBack);
    }
}

public class SITimerStaticInterface : TimerTickSys
{
    public SITimerStaticInterface() : base(null) { }

    [InterfaceMethod]
    protected void IAddTimer(ITS_Timer_AddTimer _interface)
    {
        AddTimerTick(_interface.mTickTime, _interface.mCallBack, _interface.mCount, _interface.misSolidTime);
    }

    [InterfaceMethod]
    protected void IGetThread(ITS_Timer_AddThreadPipe _interface)
    {
        _interface.rThreadPipe = GetThreadPipe();
    }
}
