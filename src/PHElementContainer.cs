/// <summary>
/// One grid slot of a thread pipe: its column x, row y and optional handler.
/// </summary>
public class PHElementContainer
{
    public int x;
    public int y;
    public ThreadBase mHandler;
}
