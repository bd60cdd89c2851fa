/*
 * Adds mRotateSpeed degrees per second to the local Z rotation, scaled by frame time.
 */
using UnityEngine;

//绕Z轴自转
public class Rotate2D : MonoBehaviour
{
    public float mRotateSpeed;

    void Update()
    {
        Vector3 rot = transform.localEulerAngles;
        rot.z += mRotateSpeed * Time.deltaTime;
        transform.localEulerAngles = rot;
    }
}
