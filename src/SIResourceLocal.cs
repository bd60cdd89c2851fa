/*
 * Wraps a ResourceLocalLoad for one stage and remembers every request it starts, so each can be
 * deleted from the loader when this object is destroyed. LoadRes passes the file table to the
 * loader and relays the finished request to the caller's callback. DeleteRes forgets a request and
 * deletes it from the loader. SILocalRes and SILocalResStatic expose these two operations for the
 * IT_ and ITS_ request types.
 */
using System;
using System.Collections.Generic;

public class SIResourceLocal : ServiceInterfaceBase
{
    protected ResourceLocalLoad mLoader;
    protected List<ResourceLocalRequest> mResList;

    public SIResourceLocal(StageBase _region) : base(_region)
    {
        mResList = new List<ResourceLocalRequest>();
    }

    public void  Init(ResourceLocalLoad _loader)
    {
        mLoader = _loader;
    }


    public override void Destory()
    {
        base.Destory();
        // This runs after base.Destory, so the interface methods are already unregistered before
        // the loader requests are deleted.
        for (int i = 0; i < mResList.Count; i++)
        {
            mLoader.DeleteRes(mResList[i]);
        }
        mResList.Clear();
        mResList = null;
        mLoader = null;
    }

    protected void LoadRes(List<ResourceLocalFile> _resTable,Action<ResourceLocalRequest> _callback)
    {
        ResourceLocalRequest res = mLoader.LoadResCollect(_resTable, _loadRes => 
        {
            _callback(_loadRes);
        });
        // A null result is not tracked, so Destory never passes it to the loader.
        if (res != null)
        {
            mResList.Add(res);
        }
    }

    protected void DeleteRes(ResourceLocalRequest _request)
    {
        mResList.Remove(_request);
        mLoader.DeleteRes(_request);
    }
}

public class SILocalRes : SIResourceLocal
{
    public SILocalRes(StageBase _region) : base(_region) { }

    [InterfaceMethod]
    protected void RequestLocalFile(IT_Resource_RequestLocal _interface)
    {
        LoadRes(_interface.mResTable, _interface.mCallBack);
    }

    [InterfaceMethod]
    protected void ReleaseResource(IT_Resource_ReleaseLocalResource _interface)
    {
        DeleteRes(_interface.mRequest);
    }
}

public class SILocalResStatic : SIResourceLocal
{
    public SILocalResStatic(StageBase _region) : base(_region)
    {}

    [InterfaceMethod]
    protected void RequestLocalFile(ITS_Resource_RequestLocal _interface)
    {
        LoadRes(_interface.mResTable, _interface.mCallBack);
    }

    [InterfaceMethod]
    protected void ReleaseResource(ITS_Resource_ReleaseLocalResource _interface)
    {
        DeleteRes(_interface.mRequest);
    }
}
