using System;

/// <summary>
/// 缓存的Interface
/// </summary>
public class InterfaceMgr_CahceStruct
{
    /// <summary>
    /// This is the registered object and the interface it is stored under. Destory nulls both.
    /// </summary>
    public object mObj;
    public Type mInterfaceType;
}
