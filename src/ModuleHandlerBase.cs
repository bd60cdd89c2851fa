using UnityEngine;

/// <summary>
/// The lifecycle hooks default to no-ops. Overrides of Initialize and Destory should call base, so
/// mRootStage is set and cleared.
/// </summary>
public class ModuleHandlerBase
{
    public StageBase mRootStage;

    /// <summary>
    /// 初始化阶段
    /// </summary>
    public virtual void Initialize(StageBase _stage)
    {
        mRootStage = _stage;
    }

    public virtual void Start() { }

    /// <summary>
    /// 执行暂停时的操作
    /// </summary>
    public virtual void Pause() { }

    /// <summary>
    /// 执行恢复时的操作
    /// </summary>
    public virtual void Recover() { }

    /// <summary>
    /// 执行退出阶段的操作
    /// </summary>
    public virtual void Quit() { }

    /// <summary>
    /// 执行退出后的操作
    /// </summary>
    public virtual void Exit() { }

    /// <summary>
    /// 销毁阶段 该类析构时调用
    /// </summary>
    public virtual void Destory()
    {
        mRootStage = null;
    }
}
