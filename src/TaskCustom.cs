/// <summary>
/// 用户自定义的步骤类,用户可以通过自定义函数,来进行该步骤执行过程
/// </summary>
public class TaskCustom : TaskBase
{
    public ActionBool mAction;

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Polled each frame: the task ends the first time mAction returns true, or at once when no
    /// action is set.
    /// </summary>
    public override void Update()
    {
        if (mAction != null)
        {
            if (mAction())
            {
                End();
            }
        }
        else
        {
            End();
        }
    }
}
