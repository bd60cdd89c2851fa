/*
 * A task that runs its action once when started and then ends at once; a null action just ends.
 */
using System;

/// <summary>
/// 执行回调的处理执行
/// </summary>
public class TaskActionCallBack : TaskBase
{
    public Action mAction;
	public TaskActionCallBack ()
	{
        
	}

    public override void Start()
    {
        base.Start();
        if (mAction != null)
        {
            mAction();
        }
        End();
    }
}
