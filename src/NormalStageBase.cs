/*
 * A stage that owns an InterfaceMgr and a LoadResCache and exposes them through interface methods.
 * A module handler added here is registered globally by the base class and also in this stage's
 * own InterfaceMgr. GetMoudleHandler finds a handler by its runtime type. Destory tears down both
 * owned objects before the base cleanup runs.
 */
using System;

public class NormalStageBase : StageBase
{
    protected InterfaceMgr mInterface;           
    protected LoadResCache mLoadingCache;                

    public NormalStageBase(string _name) : base(_name) 
    {
        mInterface = new InterfaceMgr();
        mLoadingCache = new LoadResCache();
    }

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

    [InterfaceMethod]
    protected void GetMoudleHandler<T>(IT_Stage_GetMoudleHandler<T> _its) where T : ModuleHandlerBase
    {
        for (int i = 0; i < mModuleHandlerList.Count; i++)
        {
            Type findType = typeof(T);
            ModuleHandlerBase handler = mModuleHandlerList[i];
            Type handlerType = handler.GetType();
            // The type must match exactly, so a handler that subclasses T is not returned. The
            // loop does not stop at a match, so with duplicates the last one wins.
            if (findType == handlerType)
            {
                _its.mInterface = (T)handler;
            }
        }
    }

    [InterfaceMethod]
    protected void GetResCache(IT_Stage_GetResCahce _its)
    {
        _its.mResource = mLoadingCache;
    }

    [InterfaceMethod]
    protected void AddTaskInterface(IT_Stage_AddProgressQueue _its)
    {

    }

    public override void AddModuleHandler(ModuleHandlerBase _moduleh)
    {
        base.AddModuleHandler(_moduleh); 
        mInterface.RegisterInterface(_moduleh);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destory()
    {
        mInterface.Destory();
        mInterface = null;
        mLoadingCache.Destory();
        mLoadingCache = null;
        base.Destory();
    }
}
