/*
 * Tracks binary file requests by name and allows at most one pending request per name.
 * RequestBinaryFile stores the callback and asks the ResourceManager to load the file.
 * LoadCompelete runs that callback and removes the entry, so the name can be requested again.
 * Destory locks the object, and any later request is refused with an error log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SIResourceBinarySave
{
    public string mFileName;
    public Action<ResourceFile> mCallBack;
}

public class SIResourceBinary : SIResourceBase
{
    private Dictionary<string, SIResourceBinarySave> mResourceList = new Dictionary<string, SIResourceBinarySave>();

    public SIResourceBinary(StageBase _region) : base(_region) { }

    public override void Init(ResourceManager ResMgr)
    {
        base.Init(ResMgr);
    }

    public void RequestBinaryFile(string bundleName, Action<ResourceFile> onLoaded)
    {
        if (mIsLock)
        {
            Debug.LogError("Error!The Collection is invalid!");
            return;
        }
        SIResourceBinarySave resource = null;
        // A second request while one is pending is refused; its callback is never stored or
        // called.
        if (mResourceList.TryGetValue(bundleName, out resource))
        {
            Debug.LogError("The ResourceData is exiest!");
            return;
        }
        else
        {
            resource = new SIResourceBinarySave();
            resource.mFileName = bundleName;
            resource.mCallBack = onLoaded;

            mResourceList.Add(bundleName, resource);
        }

        mManager.RequestBinaryFile(bundleName);
    }

    public void LoadCompelete(ResourceFile _file)
    {
        // On error the entry is dropped without a callback, so the requester gets no notice and
        // may request again.
        if (_file.mProgress == enumResourceFileProgress.Error)
        {
            mResourceList.Remove(_file.mFileName);
            return;
        }
        SIResourceBinarySave resSave = null;
        // A completion whose name has no pending entry is ignored.
        if (mResourceList.TryGetValue(_file.mFileName,out resSave))
        {
            resSave.mCallBack(_file);
            mResourceList.Remove(_file.mFileName);
        }
        else
        {

        }
        
    }

    public override void Destory()
    {
        if (mIsLock)
        {
            Debug.LogError("Error!The ResourceCollection aready deleted!");
            return;
        }
        mIsLock = true; 

        base.Destory();
    }

    [InterfaceMethod]
    protected void RequestBinaryFile(ITS_Resource_RequestBinaryFile _interface)
    {
        RequestBinaryFile(_interface.bundleName, _interface.onLoaded);
    }
}
