/*
 * Keeps one implementing object per interface, keyed by the interface's short type name.
 * RegisterInterface walks every interface the object's runtime type implements and stores the
 * object under each name. GetInterface<T> looks up typeof(T).Name and casts the stored object
 * back, returning the default when nothing is stored. Destory empties each cache entry and then
 * the dictionary.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Net.Security;
using System.Reflection;
using UnityEngine;

/// <summary>
/// InterfaceMgr，负责Interface注册和回收，为拓展功能和解藕预留
/// </summary>
public class InterfaceMgr
{
    /// <summary>
    /// Keys are Type.Name rather than the full name, so same-named interfaces from different
    /// namespaces share one slot.
    /// </summary>
    protected Dictionary<string, InterfaceMgr_CahceStruct> mDicInterfaceStruct;
	public InterfaceMgr ()
	{
        mDicInterfaceStruct = new Dictionary<string, InterfaceMgr_CahceStruct>();
	}

    public void Destory()
    {
        InterfaceMgr_CahceStruct[] array = new InterfaceMgr_CahceStruct[mDicInterfaceStruct.Values.Count];
        mDicInterfaceStruct.Values.CopyTo(array, 0);
        for (int i = 0; i < array.Length; i++)
        {
            InterfaceMgr_CahceStruct cache = array[i];
            cache.mObj = null;
            cache.mInterfaceType = null;
        }
        mDicInterfaceStruct.Clear();
    }

    public T GetInterface<T>()
    {
        Type type = typeof(T);
        InterfaceMgr_CahceStruct cache = null;
        if (mDicInterfaceStruct.TryGetValue(type.Name, out cache))
        {
            // The cast throws if the stored object does not implement T, as when another interface
            // with the same short name was registered first.
            return (T)cache.mObj;
        }
        return default(T);
    }

    public void RegisterInterface(object _obj)
    {
        Type type = _obj.GetType();
        Type[] types = type.GetInterfaces();
        for (int i = 0; i < types.Length; i++)
        {
            AddOneInterface(_obj, types[i]);
        }

    }

    private void AddOneInterface(object _obj,Type _type)
    {
        InterfaceMgr_CahceStruct cache = null;
        if (mDicInterfaceStruct.TryGetValue(_type.Name, out cache))
        {
            Debug.LogError("Error! The Interface have exist!");
            return;
        }
        
        cache = new InterfaceMgr_CahceStruct();
        cache.mObj = _obj;
        cache.mInterfaceType = _type;
        mDicInterfaceStruct.Add(_type.Name, cache);
    }
}
