// Stand-in of 2D Toolkit: a camera wrapper over the Camera on its own object, one world unit to a screen pixel at zoom 1.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1;

    public Camera ScreenCamera
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            if (cam == null) cam = gameObject.AddComponent<Camera>();
            cam.orthographicSize = Screen.height * 0.5f / ZoomFactor;
            return cam;
        }
    }
}
