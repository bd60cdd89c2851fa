/// <summary>
/// Serializable thorn settings, editable inside DynamicCreateBase's inspector: an on switch, min
/// and max phase, grow step, height and width.
/// </summary>
[System.Serializable]
public class DynamicTreeData_Thorn
{
    public bool mIsOpen = true;
    public float mThorn_MinPhase = 0.1f;
    public float mThorn_MaxPhase = 0.9f;
    public float mThorn_GrownStep = 40.0f;
    public float mThorn_Height = 60.0f;
    public float mThorn_Width = 30.0f;
}
