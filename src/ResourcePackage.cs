/*
 * Groups reference clips under one file name and bundle. Relese clears and drops the clip list but
 * leaves the bundle reference in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源包，通过一个ResourcePackage可以进行关联AssetBundle
/// 统一管理
/// </summary>
public class ResourcePackage
{
    public enumResourceProgress mProgress;
    public List<RefrenceClip> mCollectionList = new List<RefrenceClip>();
    public string mFileName;
    public ResourceBundle mResourceBundle;
    public ResourcePackage()
	{
        
    }

    public void Relese()
    {
        mCollectionList.Clear();
        mCollectionList = null;
    }
}
