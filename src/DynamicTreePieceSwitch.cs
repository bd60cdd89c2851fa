/*
 * Turning piece whose end edge is mSwitchWidth wide and perpendicular to mTargetDirect, not to the
 * start-to-target direction. Only the end edge differs from the base piece.
 */
using UnityEngine;

//转向片段：绕锚点一侧从上一段方向转到这一段方向
public class DynamicTreePieceSwitch : DynamicTreePieceBase
{
    public float mSwitchWidth;
    public Vector3 mPreDirect;
    public Vector3 mTargetDirect;
    public int mAchorSide;              //1左侧锚定 2右侧锚定 0不转

    protected override void GetEndSide(out Vector3 _left, out Vector3 _right)
    {
        GetSide(mTargetPoint, mTargetDirect, mSwitchWidth, out _left, out _right);
    }
}
