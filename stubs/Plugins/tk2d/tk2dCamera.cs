// Stand-in of 2D Toolkit: a camera wrapper over the Camera on its own object.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1;

    public Camera ScreenCamera
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            return cam != null ? cam : gameObject.AddComponent<Camera>();
        }
    }
}
