/*
 * Update sets the far camera's x and y to the main camera's x and y times mRate and leaves z
 * alone; for example, mRate 0.5 with the main camera at x 10 gives x 5. Update does nothing until
 * mMainCamera and mRoot are set. Clear unsets both and restores the rate to 1.
 */
using UnityEngine;

//远景层摄像机：按比例跟随主摄像机
public class SpaceCamera
{
    public tk2dCamera mOpCamera;
    public tk2dCamera mMainCamera;
    public float mRate = 1.0f;
    public GameObject mRoot;

    public void Update()
    {
        if (mMainCamera == null || mRoot == null)
        {
            return;
        }
        Vector3 main_cp = mMainCamera.transform.position;
        Vector3 pos = mOpCamera.transform.position;
        pos.x = main_cp.x * mRate;
        pos.y = main_cp.y * mRate;
        mOpCamera.transform.position = pos;
    }

    public void Clear()
    {
        mMainCamera = null;
        mRoot = null;
        mRate = 1.0f;
    }
}
