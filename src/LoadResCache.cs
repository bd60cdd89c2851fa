/*
 * Holds preloaded local resources in two phases. AddLocal queues file-name and path entries in
 * mResTable, and InitDictionary moves them into mDicRes keyed by file name. Every lookup reads
 * only mDicRes, so nothing added can be found before InitDictionary runs. Lookups return each
 * entry's mRequest, a Unity ResourceRequest that this class never sets. Clear empties both
 * collections, and Destory also drops them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预加载的本地资源缓存区，会依照stage生命周期释放，缓存区大小一般是最小页+actor的总数量，母机的测试情况:400+3*9*9，一般情况1000-1500足够．
/// </summary>
public class LoadResCache
{
    public List<ResourceLocalFile> mResTable;
    public ResourceLocalRequest mResRequest;
    public Dictionary<string, ResourceLocalFile> mDicRes;
    public LoadResCache()
    {
        mResTable = new List<ResourceLocalFile>();
        mDicRes = new Dictionary<string, ResourceLocalFile>();
    }
    /// <summary>
    /// A name already in the dictionary is ignored, but a name still waiting in mResTable can be
    /// queued twice; InitDictionary keeps the first of the two.
    /// </summary>
    public void AddLocal(string _file, string _path)
    {
        if (mDicRes.ContainsKey(_file))
            return;
        ResourceLocalFile file = new ResourceLocalFile();
        file.mFileName = _file;
        file.mPath = _path;
        mResTable.Add(file);
    }

    public void InitDictionary()
    {
        for (int i = 0; i < mResTable.Count; i++)
        {
            if (mDicRes.ContainsKey(mResTable[i].mFileName))
                continue;
            mDicRes.Add(mResTable[i].mFileName, mResTable[i]);
        }
        // Clearing the list leaves the dictionary as the only holder of the entries.
        mResTable.Clear();
    }
    public UnityEngine.Object GetRes(string _name)
    {
        ResourceLocalFile file = null;
        if (mDicRes.TryGetValue(_name, out file))
        {
            return file.mRequest.asset;
        }
        return null;
    }
    public T GetScript<T>(string _name)
    {
        ResourceLocalFile file = null;
        if (mDicRes.TryGetValue(_name, out file))
        {
            // Returns default when the loaded asset is missing or is not a GameObject.
            GameObject obj = file.mRequest.asset as GameObject;
            if (obj == null)
            {
                return default(T);
            }
            T script = obj.GetComponent<T>();
            return script;
        }
        return default(T);
    }
    public bool HasKey(string _name)
    {
        return mDicRes.ContainsKey(_name);
    }
    public ResourceRequest GetResFile(string _name)
    {
        ResourceLocalFile file = null;
        if (mDicRes.TryGetValue(_name, out file))
        {
            return file.mRequest;
        }
        return null;
    }
    public void Clear()
    {
        mDicRes.Clear();
        mResTable.Clear();
        mResRequest = null;
    }
    public void Destory()
    {
        Clear();
        mDicRes = null;
        mResTable = null;
    }

}
