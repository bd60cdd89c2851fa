/*
 * Extension and angle helpers for 2D work in the XY plane that either keep Z unchanged or ignore
 * it.
 */
using UnityEngine;

public static class GraphTools
{
    public static void Set2DPos(this GameObject _obj, float _x, float _y)
    {
        _obj.transform.position = new Vector3(_x, _y, _obj.transform.position.z);
    }

    public static void Set2DPosLocal(this GameObject _obj, float _x, float _y)
    {
        _obj.transform.localPosition = new Vector3(_x, _y, _obj.transform.localPosition.z);
    }

    //绕Z轴从A到B的角度，逆时针为正
    public static float CountAngleByZ(Vector3 _dirA, Vector3 _dirB)
    {
        _dirA.z = 0;
        _dirB.z = 0;
        float angle = Vector3.Angle(_dirA, _dirB);
        // With A=(1,0,0) and B=(0,1,0) the cross product is (0,0,1), giving +90; swapping them
        // gives -90.
        return angle * (Vector3.Dot(Vector3.forward, Vector3.Cross(_dirA, _dirB)) < 0 ? -1 : 1);
    }

    //角度为0时朝上，逆时针旋转
    public static Vector2 GetDirectByAngle2D(float _angle)
    {
        float rad = _angle * Mathf.Deg2Rad;
        // An angle of 90 gives (-1, 0), which points left.
        return new Vector2(-Mathf.Sin(rad), Mathf.Cos(rad));
    }
}
