/*
 * Holds a static registry from request type to object-method pairs, built from methods marked
 * [InterfaceMethod] and keyed on each method's first parameter type. Call looks up the request's
 * runtime type, takes one entry and invokes it through ToolCore.Invoke. Entries stay until
 * UnRegisterInterface removes them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 接口调用：Call把IT_/ITS_参数交给最后注册的、带[InterfaceMethod]且参数为该类型的方法
/// </summary>
public class Interface
{
    class InterfaceEntry
    {
        public object mObj;
        public MethodInfo mMethod;
    }

    static Dictionary<Type, List<InterfaceEntry>> mDicInterface = new Dictionary<Type, List<InterfaceEntry>>();

    static Type GetKey(Type _type)
    {
        // Generic requests share one key per definition, so Foo<int> and Foo<string> reach the
        // same list.
        return _type.IsGenericType ? _type.GetGenericTypeDefinition() : _type;
    }

    public static void RegisterInterface(object _obj)
    {
        List<MethodInfo> methods = ToolCore.GetAttributeMethods(_obj.GetType(), typeof(InterfaceMethod));
        for (int i = 0; i < methods.Count; i++)
        {
            Type key = GetKey(methods[i].GetParameters()[0].ParameterType);
            List<InterfaceEntry> list;
            if (!mDicInterface.TryGetValue(key, out list))
            {
                list = new List<InterfaceEntry>();
                mDicInterface.Add(key, list);
            }
            // Dropping the object's older entry and then appending moves it to the end, which is
            // where Call reads.
            list.RemoveAll(e => e.mObj == _obj);
            list.Add(new InterfaceEntry() { mObj = _obj, mMethod = methods[i] });
        }
    }

    public static void UnRegisterInterface(object _obj)
    {
        foreach (List<InterfaceEntry> list in mDicInterface.Values)
        {
            list.RemoveAll(e => e.mObj == _obj);
        }
    }

    public static void Call(object _it)
    {
        Type type = _it.GetType();
        List<InterfaceEntry> list;
        if (!mDicInterface.TryGetValue(GetKey(type), out list) || list.Count == 0)
        {
            Debug.LogError("Error! The Interface is not exist! : " + type.Name);
            return;
        }
        InterfaceEntry entry = list[list.Count - 1];
        MethodInfo method = entry.mMethod;
        if (method.IsGenericMethodDefinition)
        {
            // Closes a generic handler over the request's type arguments, so T becomes int for a
            // Foo<int> request.
            method = method.MakeGenericMethod(type.GetGenericArguments());
        }
        ToolCore.Invoke(method, entry.mObj, _it);
    }
}
