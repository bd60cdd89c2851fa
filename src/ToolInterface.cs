/// <summary>
/// 工具接口：取得模块句柄、资源缓存和切换Stage
/// </summary>
public class ToolInterface
{
    //静态Stage中的模块句柄
    public static T GetGlobleMoudleHandler<T>() where T : ModuleHandlerBase
    {
        // Each lookup builds a request object, passes it to Interface.Call and returns the field
        // the call filled in.
        ITS_Stage_GetStaticMoudleHandler<T> its = new ITS_Stage_GetStaticMoudleHandler<T>();
        Interface.Call(its);
        return its.mInterface;
    }

    //当前Stage中的模块句柄
    public static T GetMoudleHandler<T>() where T : ModuleHandlerBase
    {
        IT_Stage_GetMoudleHandler<T> it = new IT_Stage_GetMoudleHandler<T>();
        Interface.Call(it);
        return it.mInterface;
    }

    public static LoadResCache GetCurretResCahce()
    {
        // Uses the same request pattern to return the current stage's resource cache.
        IT_Stage_GetResCahce it = new IT_Stage_GetResCahce();
        Interface.Call(it);
        return it.mResource;
    }

    public static void SwitchStageGoble(eStageChangeOp _op, string _name)
    {
        // Nothing is read back from this request.
        Interface.Call(new ITS_Stage_SwitchStage() { mOP = _op, mName = _name });
    }
}
