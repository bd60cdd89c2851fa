/*
 * Adapts an EventBus to stage interface methods. Every object registered through SIEventBus is
 * recorded in mObjectList, so Destory can remove those listeners from the bus when the owner goes
 * away. Both subclasses expose the same five operations: register, unregister, broadcast,
 * broadcast to one target, and broadcast with a key. They differ only in the request types they
 * accept, and the static one is built with no stage. Init must supply the bus before any of these
 * methods or Destory run.
 */
using System.Collections.Generic;

public class SIEventBus : ServiceInterfaceBase
{
    public EventBus mEventBus;
    protected List<object> mObjectList;

    public SIEventBus(StageBase _region) : base(_region)
    {
        mObjectList = new List<object>();
    }

    public void Init(EventBus _EventBus)
    {
        mEventBus = _EventBus;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Destory()
    {
        // Each tracked object is removed from the bus here; the list itself is left as it is.
        for (int i = 0; i < mObjectList.Count; i++)
        {
            mEventBus.DeleteListenerEvent(mObjectList[i]);
        }
        base.Destory();
    }
}

public class SIEventBusInterface : SIEventBus
{
    public SIEventBusInterface(StageBase _region) : base(_region)
    {
    }

    [InterfaceMethod]
    protected void RegistListenerEvent(IT_Event_RegistListener _interface)
    {
        // The object is tracked before it is registered so Destory can remove it later.
        // Registering the same object twice adds two entries, and one unregister call removes only
        // one of them.
        mObjectList.Add(_interface.mObj);
        mEventBus.RegistListenerEvent(_interface.mObj);
    }

    [InterfaceMethod]
    protected void UnRegistListenerEvent(IT_Event_UnRegistListener _interface)
    {
        mObjectList.Remove(_interface.mObj);
        mEventBus.DeleteListenerEvent(_interface.mObj);
    }

    [InterfaceMethod]
    protected void BroadCastEvent(IT_Event_BroadCastEvent _interface)
    {
        mEventBus.BroadCastEvent(_interface.mEvent);
    }

    [InterfaceMethod]
    protected void BroadCastEventSingle(IT_Event_BroadCastEventSingle _interface)
    {
        mEventBus.BroadCastEvent(_interface.mTarget, _interface.mEvent);
    }

    [InterfaceMethod]
    protected void BroadCastEventParams(IT_Event_BroadCastParams _interface)
    {
        mEventBus.BroadCastEventParams(_interface.mKey, _interface.mEvents);
    }
}

public class SIEventBusStaticInterface : SIEventBus
{
    /// <summary>
    /// Passes a null stage, so region returns an empty string for this instance.
    /// </summary>
    public SIEventBusStaticInterface() : base(null)
    {
    }

    [InterfaceMethod]
    protected void RegistListenerEvent(ITS_Event_RegistListener _interface)
    {
        mObjectList.Add(_interface.mObj);
        mEventBus.RegistListenerEvent(_interface.mObj);
    }

    [InterfaceMethod]
    protected void UnRegistListenerEvent(ITS_Event_UnRegistListener _interface)
    {
        mObjectList.Remove(_interface.mObj);
        mEventBus.DeleteListenerEvent(_interface.mObj);
    }

    [InterfaceMethod]
    protected void BroadCastEvent(ITS_Event_BroadCastEvent _interface)
    {
        mEventBus.BroadCastEvent(_interface.mEvent);
    }

    [InterfaceMethod]
    protected void BroadCastEventSingle(ITS_Event_BroadCastEventSingle _interface)
    {
        mEventBus.BroadCastEvent(_interface.mTarget, _interface.mEvent);
    }

    [InterfaceMethod]
    protected void BroadCastEventParams(ITS_Event_BroadCastParams _interface)
    {
        mEventBus.BroadCastEventParams(_interface.mKey, _interface.mEvents);
    }
}
