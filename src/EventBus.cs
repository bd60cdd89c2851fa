/*
 * Keeps, per event type, object-method pairs collected from [EventMethod] methods and keyed on
 * each method's first parameter type. A broadcast looks up the event's runtime type and calls each
 * pair through ToolCore.Invoke; the targeted overload skips the registry and scans the target's
 * methods directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 事件总线：广播时调用监听者参数为该事件类型的[EventMethod]方法
/// </summary>
public class EventBus
{
    protected class EventListener
    {
        public object mObj;
        public MethodInfo mMethod;
        /// <summary>
        /// Set on removal so that a broadcast, which walks a copy of the list, skips a listener
        /// that was removed earlier in the same broadcast.
        /// </summary>
        public bool mRemoved;
    }

    protected Dictionary<Type, List<EventListener>> mDicListener = new Dictionary<Type, List<EventListener>>();

    public void RegistListenerEvent(object _obj)
    {
        List<MethodInfo> methods = ToolCore.GetAttributeMethods(_obj.GetType(), typeof(EventMethod));
        for (int i = 0; i < methods.Count; i++)
        {
            Type type = methods[i].GetParameters()[0].ParameterType;
            List<EventListener> list;
            if (!mDicListener.TryGetValue(type, out list))
            {
                list = new List<EventListener>();
                mDicListener.Add(type, list);
            }
            // Registering an object twice adds no second entry, so each method gets an event only
            // once.
            if (list.Exists(e => e.mObj == _obj && e.mMethod == methods[i]))
            {
                continue;
            }
            list.Add(new EventListener() { mObj = _obj, mMethod = methods[i] });
        }
    }

    public void DeleteListenerEvent(object _obj)
    {
        foreach (List<EventListener> list in mDicListener.Values)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].mObj == _obj)
                {
                    list[i].mRemoved = true;
                    list.RemoveAt(i);
                }
            }
        }
    }

    public void BroadCastEvent(object _event)
    {
        List<EventListener> list;
        // The lookup uses the exact type, so an event of a derived class does not reach listeners
        // keyed on its base class.
        if (!mDicListener.TryGetValue(_event.GetType(), out list))
        {
            return;
        }
        EventListener[] array = list.ToArray();
        for (int i = 0; i < array.Length; i++)
        {
            if (!array[i].mRemoved)
            {
                ToolCore.Invoke(array[i].mMethod, array[i].mObj, _event);
            }
        }
    }

    //只发给指定对象
    public void BroadCastEvent(object _target, object _event)
    {
        List<MethodInfo> methods = ToolCore.GetAttributeMethods(_target.GetType(), typeof(EventMethod));
        for (int i = 0; i < methods.Count; i++)
        {
            if (methods[i].GetParameters()[0].ParameterType == _event.GetType())
            {
                ToolCore.Invoke(methods[i], _target, _event);
            }
        }
    }

    //通过事件类名广播，参数按字段顺序填入
    public void BroadCastEventParams(string _key, object[] _events)
    {
        foreach (Type type in mDicListener.Keys)
        {
            // Only types that already have listeners are searched, by short name; the first match
            // is sent, and a name with no match sends nothing.
            if (type.Name == _key)
            {
                BroadCastEvent(EventInterface.CreateEvent(type, _events));
                return;
            }
        }
    }
}
