/*
 * Plain four-point piece whose end edge is mRootEndWidth wide, centered on the target point and
 * perpendicular to the start-to-target direction.
 */
using UnityEngine;

//普通片段：结束边宽mRootEndWidth
public class DynamicTreePiece : DynamicTreePieceBase
{
    public float mRootBeginWidth;
    public float mRootEndWidth;

    protected override void GetEndSide(out Vector3 _left, out Vector3 _right)
    {
        GetSide(mTargetPoint, GetDirect(), mRootEndWidth, out _left, out _right);
    }
}
