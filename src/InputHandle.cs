using UnityEngine;

//摇杆输入
public class InputHandle
{
    public bool mIsDown;
    //拖动方向
    public Vector2 mDlt;
    //拖动距离
    public float mRealDistance;
    //拖动距离比例(0-1)
    public float mValueDistance;
}
