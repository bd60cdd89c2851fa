//片段生长到mGrowthTime(0~1)时启动分支
public class DynamicPieceTrigger
{
    /// <summary>
    /// Set when the branch is started, so the trigger fires once.
    /// </summary>
    public bool mIsDone;
    /// <summary>
    /// Compared against the piece's clamped 0-1 growth value.
    /// </summary>
    public float mGrowthTime;
    public DynamicTreeTrunkBase mTrunkBase;
}
