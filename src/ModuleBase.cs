/// <summary>
/// 每个模块必须继承的 模块实例
/// 该实例本身只做数据操控和自身管理，不与其他模块与接口打交道。
/// 其他模块的接口在 ModuleHandlerBase中进行初始化。
/// </summary>
public class ModuleBase
{
    /// <summary>
    /// Set by Initialize and cleared by Destory. It is null outside that span.
    /// </summary>
    public StageBase mRootStage;

    /// <summary>
    /// 初始化阶段
    /// </summary>
    public virtual void Initialize(StageBase _stage)
    {
        mRootStage = _stage;
    }

    /// <summary>
    /// 销毁阶段
    /// </summary>
    public virtual void Destory()
    {
        mRootStage = null;
    }
}
