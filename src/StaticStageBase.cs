/*
 * Stage that lives outside the stage stack and answers ITS_Stage_GetStaticMoudleHandler requests
 * with its module handler of exactly type T. Subclass instances do not match, the last match in
 * mModuleHandlerList wins, and the request is left unchanged when nothing matches.
 */
using System;
using UnityEngine;

/// <summary>
/// 静态资源Stage,有些是静态资源依赖于某些Stage对于的GameObject的生命周期就该
/// 给该资源加上一个Script
/// </summary>
public class StaticStageBase : StageBase
{
    public StaticStageBase(string _name) : base(_name)
    {
    }
    
    [InterfaceMethod]
    protected void GetMoudleHandler<T>(ITS_Stage_GetStaticMoudleHandler<T> _its)where T: ModuleHandlerBase
    {
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            Type dataType = typeof(T);
            ModuleHandlerBase data = mModuleHandlerList[i];
            Type dataProxyType = data.GetType();
            if (dataType == dataProxyType)
            {
                _its.mInterface = (T)(object)data;
            }
        }
    }
    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
    }
}
