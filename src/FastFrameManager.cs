//固定帧计数
public class FastFrameManager
{
    public static int mFixedFrame;

    public static void FixedUpdate()
    {
        // Starts at zero and rises by one per call; nothing here resets it.
        mFixedFrame++;
    }
}
