/*
 * Global resource service that owns a ResourceManager, updates it each frame, and creates the
 * per-stage SIResource objects. A normal stage gets an SIResourceInterface. A static stage gets
 * the manager's binary-file object, if there is one, plus an SIResourceStaticInterface. The
 * manager allows only one SIResource per stage type.
 */
using UnityEngine;

public class ServiceResource : ServiceBase
{
    protected ResourceManager mResMgr;
    protected SIResourceBinary mCollectionData;
    public ServiceResource() : base(eServiceTable.Resource)
    {
        mResMgr = new ResourceManager();
    }

    public override void Start()
    {
        
    }

    public override void Update()
    {
        mResMgr.Update();
    }

    public SIResource CreateSIResource(StageBase _region)
    {
        SIResource resTemp = mResMgr.GetSIResource(_region.stageType);
        // A second stage with the same type gets null and an error log, so that stage receives no
        // resource interface.
        if (resTemp == null)
        {
            resTemp = new SIResourceInterface(_region);
            mResMgr.AddSiResource(resTemp);
            return resTemp;
        }
        Debug.LogError("The Collection is Exist!");
        return null;
    }

    public SIResource CreateStaticSIResource(StageBase _region)
    {
        SIResource resTemp = mResMgr.GetSIResource(_region.stageType);
        if (resTemp == null)
        {
            resTemp = new SIResourceStaticInterface(_region);
            mResMgr.AddSiResource(resTemp);
            return resTemp;
        }
        Debug.LogError("The Collection is Exist!");
        return null;
    }

    public override void CreateStageRes(StageBase _stage)
    {
        SIResource resTemp = CreateSIResource(_stage);
        if (resTemp != null)
        {
            _stage.AddServiceRes(resTemp);
        }
    }

    public override void CreateStaticStageRes(StageBase _stage)
    {
        // This field is overwritten on each static fill, so it holds only the latest stage's
        // object.
        mCollectionData = mResMgr.GetSIResourceBinary(_stage);
        if (mCollectionData != null)
        {
            _stage.AddServiceRes(mCollectionData);
        }

        SIResource resTemp = CreateStaticSIResource(_stage);
        if (resTemp != null)
        {
            _stage.AddServiceRes(resTemp);
        }
    }
}
