/// <summary>
/// 线程处理
/// </summary>
public class ThreadBase : PHState
{
	public ThreadBase ()
	{
        
	}

    /// <summary>
    /// PHThreadContainer calls this right after Start, passing the slot that reached this handler.
    /// </summary>
    public virtual void StartFill(PHElementContainer _element)
    {
        
    }
}
