/*
 * Gives a load callback named access to the requests of a finished ResCollection, holding the same
 * list and dictionary instead of copies. A missing name is logged and yields null, and Destory
 * clears the shared collections.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 资源集合包
/// </summary>
public class ResPackage
{
    private List<ResTable> mLoadList;
    private Dictionary<string, ResTable> mResDic;

    public ResPackage(List<ResTable> _list, Dictionary<string, ResTable> _dic)
    {
        mLoadList = _list;
        mResDic = _dic;
    }

    public ResTable GetResource(string name)
    {
        ResTable data = null;
        if (mResDic.TryGetValue(name, out data))
        {
            return data;
        }
        Debug.LogError("获取资源:" + name + "失败!");
        return data;
    }

    public void Destory()
    {
        mLoadList.Clear();
        mResDic.Clear();
        mLoadList = null;
        mResDic = null;
    }
}
