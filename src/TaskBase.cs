/// <summary>
/// Adds a public flag, mIsUnique, to the PHState lifecycle.
/// </summary>
public class TaskBase : PHState
{
    public bool mIsUnique;
	public TaskBase ()
	{
        
	}
}
