/// <summary>
/// 空进度条进度单位
/// </summary>
public class ThreadEmpty : ThreadBase
{
	public ThreadEmpty ()
	{
        
	}

    /// <summary>
    /// Ends within Start, so its row moves past it on the next Update.
    /// </summary>
    public override void Start()
    {
        base.Start();
        End();
    }
}
