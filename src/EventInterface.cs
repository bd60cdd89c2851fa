/*
 * Static helpers that wrap a listener or event in an IT_ or ITS_ request object and pass it to
 * Interface.Call, so whichever object last registered a handler for that request type does the
 * work. The params overloads first build the event by reflection with CreateEvent.
 */
using System;
using System.Reflection;

/// <summary>
/// 事件接口：不带Global的走当前Stage的事件总线(IT_)，带Global的走全局总线(ITS_)
/// </summary>
public class EventInterface
{
    public static object CreateEvent(Type _type, object[] _values)
    {
        object evt = Activator.CreateInstance(_type);
        FieldInfo[] fields = _type.GetFields(BindingFlags.Instance | BindingFlags.Public);
        // Values fill public instance fields in the order GetFields returns them. Extra values are
        // ignored and unfilled fields keep their defaults, so two values for a three-field type
        // leave the third at its default.
        for (int i = 0; i < _values.Length && i < fields.Length; i++)
        {
            fields[i].SetValue(evt, _values[i]);
        }
        return evt;
    }

    public static void RegistEventListener(object _obj)
    {
        Interface.Call(new IT_Event_RegistListener() { mObj = _obj });
    }

    public static void UnRegistEventListener(object _obj)
    {
        Interface.Call(new IT_Event_UnRegistListener() { mObj = _obj });
    }

    public static void BroadCastEvent(object _event)
    {
        Interface.Call(new IT_Event_BroadCastEvent() { mEvent = _event });
    }

    public static void BroadCastEvent(Type _type, params object[] _values)
    {
        BroadCastEvent(CreateEvent(_type, _values));
    }

    public static void RegistEventListenerGlobal(object _obj)
    {
        Interface.Call(new ITS_Event_RegistListener() { mObj = _obj });
    }

    public static void UnRegistEventListenerGlobal(object _obj)
    {
        Interface.Call(new ITS_Event_UnRegistListener() { mObj = _obj });
    }

    public static void BroadCastEventGlobal(object _event)
    {
        Interface.Call(new ITS_Event_BroadCastEvent() { mEvent = _event });
    }

    public static void BroadCastEventGlobal(Type _type, params object[] _values)
    {
        BroadCastEventGlobal(CreateEvent(_type, _values));
    }
}
