/*
 * Wraps one ResourceLocalLoad shared by all stages and advances it each Update. Each ordinary
 * stage receives a new SILocalRes over that loader, while static stages share one
 * SILocalResStatic.
 */
using UnityEngine;

/// <summary>
/// 本地资源模块
/// 由资源加载器生成资源接口给各个模块使用
/// 生成的资源接口是有生命周期的，代表了模块的生命周期
/// 每个模块一份独自的接口，不会产生干扰。
/// 由模块的RegionInMamager进行维护和垃圾处理
/// 保证模块的生命周期持久
/// </summary>
public class ServiceLocalResource : ServiceBase
{
    protected ResourceLocalLoad mLoader;
    protected SILocalResStatic mStaticLocal;

    public ServiceLocalResource()
        : base(eServiceTable.LocalResource)
    {
        mLoader = new ResourceLocalLoad();
    }

    public override void Start()
    { }

    public override void Update()
    {
        mLoader.Update();
    }

    public SIResourceLocal CreateSIResource(StageBase _region)
    {
        SILocalRes mRes = new SILocalRes(_region);
        mRes.Init(mLoader);
        return mRes;
    }

    public override void CreateStageRes(StageBase _stage)
    {
        SIResourceLocal mResource = CreateSIResource(_stage);
        if (mResource != null)
            _stage.AddServiceRes(mResource);
    }

    public override void CreateStaticStageRes(StageBase _stage)
    {
        // Built lazily for the first static stage and bound to it; later static stages reuse that
        // instance.
        if (mStaticLocal == null)
        {
            mStaticLocal = new SILocalResStatic(_stage);
            mStaticLocal.Init(mLoader);
        }

        if (mStaticLocal != null)
            _stage.AddServiceRes(mStaticLocal);
    }
}
