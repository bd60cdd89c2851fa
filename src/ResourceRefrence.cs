/*
 * Records which clips hold a main reference to one resource bundle, and releases them one at a
 * time or by region. Matching uses the clip's mType, the region string, never its file name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源引用记录
/// </summary>
public class ResourceRefrence
{
    /// <summary>
    /// 引用类型
    /// </summary>
    public enumRefrenceType mType;

    public int mainCount
    {
        get
        {
            if (mMainList == null)
                return 0;
            return mMainList.Count;
        }
    }

    public int mDependCount;
    public int mSubCount;

    private List<RefrenceClip> mMainList = new List<RefrenceClip>();

    public void Clear()
    {
        mDependCount = 0;
        mSubCount = 0;

        mMainList.Clear();
        mType = enumRefrenceType.None;
    }

    /// <summary>
    /// Duplicates are kept, so a clip added twice needs two releases.
    /// </summary>
    public void AddMainRefrence(RefrenceClip _clip)
    {
        mMainList.Add(_clip);
    }

    /// <summary>
    /// Removes only the first clip whose region matches. Returns false when nothing was removed,
    /// and logs if the list was empty.
    /// </summary>
    public bool ReleaseMainRefrence(RefrenceClip _clip)
    {
        if (mMainList.Count <= 0)
        {
            Debug.LogError("Error !The Resource refrence is None!");
            return false;
        }

        for (int i = 0; i < mMainList.Count; i++)
        {
            if (mMainList[i].mType == _clip.mType)
            {
                mMainList.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 删掉指定Source的资源
    /// </summary>
    /// <param name="_clip"></param>
    public void ReleaseRegionRefrence(string _clip)
    {
        if (mMainList.Count <= 0)
        {
            Debug.LogError("Error !The Resource refrence is None!");
            return;
        }

        // Removes every clip of the region; stepping i back stops the loop from skipping the
        // element that slides into the removed slot.
        for (int i = 0; i < mMainList.Count; i++)
        {
            if (mMainList[i].mType == _clip)
            {
                mMainList.RemoveAt(i);
                i--;
            }
        }

    }
}

/// <summary>
/// 引用记录
/// </summary>
public class RefrenceClip
{
    public string mName;
    public string mType;
}
