/*
 * Keeps the global resource cache and the scene resource loader, created in Initialize. Its
 * lookups all read one common-stuff prefab script from the cache, so that prefab must be loaded
 * before any getter is called. Other handlers reach the cache through the LoadingCache property or
 * the GetResCache interface call.
 */
using UnityEngine;

/// <summary>
/// --> 存储全局资源
/// </summary>
public class MHGlobalRes : ModuleHandlerBase
{
    public bool mIsLoadedRes = false;
    /// <summary>
    /// Created in Initialize; the setter lets other code swap in another cache.
    /// </summary>
    protected LoadResCache mLoadingCache = null;
    public SceneResLoaderMgr mSceneMgr = null;

    public LoadResCache LoadingCache
    {
        get
        {
            return mLoadingCache;
        }
        set
        {
            mLoadingCache = value;
        }
    }

    /// <summary>
    /// Ids 1 to 3 pick the matching skull; any other id falls back to the first, so 0 or 7 both
    /// give mSkullFly1.
    /// </summary>
    public GameObject GetSkull(int _id)
    {
        mCommonStuffStamp mCommonStamp = mLoadingCache.GetScript<mCommonStuffStamp>(ResNameTable.Stuff_Prefab_CommonStuff);
        switch (_id)
        {
            case 1:
                return mCommonStamp.mSkullFly1;
            case 2:
                 return mCommonStamp.mSkullFly2;
            case 3:
                 return mCommonStamp.mSkullFly3;
        }
        return mCommonStamp.mSkullFly1;
    }

    public mCommonStuffStamp GetCommonStamp()
    {
        return mLoadingCache.GetScript<mCommonStuffStamp>(ResNameTable.Stuff_Prefab_CommonStuff);
    }

    /// <summary>
    /// An enum value without a case returns null.
    /// </summary>
    public GameObject GetCommonObj(eCommonObjs _eCommonobj)
    {
        mCommonStuffStamp mCommonStamp = mLoadingCache.GetScript<mCommonStuffStamp>(ResNameTable.Stuff_Prefab_CommonStuff);
        GameObject mResault = null;
        switch (_eCommonobj)
        {
            case eCommonObjs.NormalCrystal:
                mResault = mCommonStamp.mNormalCrystal;
                break;
            case eCommonObjs.AdvancedCrystal:
                mResault = mCommonStamp.mAdvancedCrystal;
                break;
            case eCommonObjs.CommonSection:
                mResault = mCommonStamp.mCommonSection;
                break;
            case eCommonObjs.EndBox:
                mResault = mCommonStamp.mEndBox;
                break;
            case eCommonObjs.Cloud:
                mResault = mCommonStamp.mCloud;
                break;
            case eCommonObjs.BlackSmokeTransition:
                mResault = mCommonStamp.mBlackSmokeTransition;
                break;
            case eCommonObjs.BlackSmokeMid:
                mResault = mCommonStamp.mBlackSmokeMid;
                break;
            case eCommonObjs.CrystalBug:
                 mResault = mCommonStamp.mCrystalBug;
                break;
            case eCommonObjs.FlyItem:
                 mResault = mCommonStamp.mFlyItem;
                 break;
        }
        return mResault;
    }

    /// <summary>
    /// Entry point called through the interface message: it puts the shared cache into the request
    /// object for the caller.
    /// </summary>
    [InterfaceMethod]
    protected void GetResCache(ITS_Stage_GetResCahce _its)
    {
        _its.mResource = mLoadingCache;

    }

    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        mLoadingCache = new LoadResCache();
        mSceneMgr = new SceneResLoaderMgr();
        mSceneMgr.Init();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Destory()
    {
        base.Destory();
    }
}
