/*
 * Tracks asset bundle requests for one stage region, keyed by bundle name. Each name maps to an
 * SIResourceSave that holds a shared ResourceTable, one RefrenceClip per outstanding request, and
 * the callbacks still waiting for the load. RequestResourceBundle creates or reuses that entry and
 * forwards each request to the ResourceManager. ResourceLoadCompelete fills the table and runs the
 * waiting callbacks, and ReleaseResource hands one reference back. Once Destory sets mIsLock,
 * request and release calls are refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ResourceTable
{
    public string mFileName;
    public string mRegion;
    public Object mResource;

    /// <summary>
    /// Clears the region and the asset reference but keeps mFileName.
    /// </summary>
    public void Release()
    {
        mRegion = string.Empty;
        mResource = null;
    }
}

public class SIResourceSave
{
    public string mFileName;
    public ResourceTable mTabel;
    /// <summary>
    /// Holds one clip per outstanding request; ReleaseResource takes from the front.
    /// </summary>
    public List<RefrenceClip> mClipList = new List<RefrenceClip>();             
    public List<Action<ResourceTable>> mCallBackList = new List<Action<ResourceTable>>();
}

/// <summary>
/// The Monobevar Asset
/// Such as: model, animation, clip...
/// </summary>
public class SIResource : SIResourceBase
{
    private Dictionary<string, SIResourceSave> mResourceList = new Dictionary<string, SIResourceSave>();

    public SIResource(StageBase _region) : base(_region) { }

    public override int resourceCount { get { return mResourceList.Count; } }

    public override void Init(ResourceManager ResMgr)
    {
        base.Init(ResMgr);
    }

    protected void RequestResourceBundle(string bundleName, Action<ResourceTable> onLoaded)
    {
        if (mIsLock)
        {
            Debug.LogError("Error!The Collection is invalid!");
            return;
        }
        SIResourceSave resource = null;
        // An existing entry is reused, so all callers share one table. Each call still adds its
        // own callback and clip.
        if (mResourceList.TryGetValue(bundleName, out resource))
        {
        }
        else
        {
            resource = new SIResourceSave();

            resource.mFileName = bundleName;
            ResourceTable tabel = new ResourceTable();
            tabel.mFileName = bundleName;
            tabel.mRegion = region;
            resource.mTabel = tabel;

            mResourceList.Add(bundleName, resource);
        }

        resource.mCallBackList.Add(onLoaded);

        // A new clip is made for every call. For example, two requests for the same bundle send
        // two requests to the manager and need two releases.
        RefrenceClip request = new RefrenceClip();
        request.mName = bundleName;
        request.mType = region;
        resource.mClipList.Add(request);

        mManager.RequestResourceBundle(request);
    }

    public override void Destory()
    {
        if (mIsLock)
        {
            Debug.LogError("Error!The ResourceCollection aready deleted!");
            return;
        }
        // The flag is set before clearing, so request and release calls made afterwards log an
        // error and return.
        mIsLock = true;     
        ClearAllReource();
        mManager.ReleaseRegionResource(this);

        base.Destory();
    }

    void ClearAllReource()
    {
        SIResourceSave[] resArray = new SIResourceSave[mResourceList.Values.Count];
        mResourceList.Values.CopyTo(resArray, 0);
        for (int i = 0; i < resArray.Length; i++)
        {
            SIResourceSave resSave = resArray[i];

            resSave.mCallBackList.Clear();
            resSave.mClipList.Clear();
            resSave.mTabel.Release();
            resSave.mTabel = null;
        }
    }

    protected void ReleaseResource(string bundleName)
    {
        if (mIsLock)
        {
            Debug.LogError("Error!The Collection is invalid!");
            return;
        }
        SIResourceSave resSave = null;
        if (mResourceList.TryGetValue(bundleName, out resSave))
        {
            if (resSave.mClipList.Count <= 0)
            {
                Debug.LogError("ReleseResource is Error! The " + bundleName + "  Refrence is 0!");
                return;
            }
            // The oldest clip is released first. The entry stays in the dictionary even after its
            // last clip is gone.
            RefrenceClip request = resSave.mClipList[0];
            resSave.mClipList.RemoveAt(0);
            mManager.ReleaseResource(request);
        }
        else
        {
            Debug.LogError("ReleseResource is Error! The " + bundleName + " is not exist!");
        }
    }

    public void ResourceLoadCompelete(ResourcePackage _package)
    {
        SIResourceSave resSave = null;
        if (mResourceList.TryGetValue(_package.mFileName,out resSave))
        {
            // On error the pending callbacks are kept and not run.
            if (_package.mProgress == enumResourceProgress.Error)
            {
                Debug.LogError("Error! The Resource "+_package.mFileName+" is Error!");
                return;
            }

            // The asset is stored before the collection check, so the table holds it even when the
            // callbacks are dropped.
            resSave.mTabel.mResource = _package.mResourceBundle.mOriginalResource;
            // An empty collection list is treated as a deleted resource: pending callbacks are
            // discarded without being invoked.
            if (_package.mCollectionList.Count <= 0)
            {
                Debug.LogError("The resource is delete!");
                resSave.mCallBackList.Clear();
                return;
            }
            for (int i = 0; i < resSave.mCallBackList.Count; i++)
            {
                resSave.mCallBackList[i](resSave.mTabel);
            }
            resSave.mCallBackList.Clear();
        }
        else
        {
            Debug.LogError("Error! this is no ResourceTable!");
        }
    }

    /// <summary>
    /// Removes the entry outright, whatever clips or callbacks it still holds.
    /// </summary>
    public void DeleteResource(string _filename)
    {
        SIResourceSave resSave = null;
        if (mResourceList.TryGetValue(_filename, out resSave))
        {
            mResourceList.Remove(_filename);
        }
    }
}
