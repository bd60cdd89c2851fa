/*
 * Debug overlay that draws one square button labeled C, with a side of 3% of the screen width,
 * which resets save data through MHGlobalData.
 */
using UnityEngine;

public class TestLaunch : MonoBehaviour
{
    public string[] mSceneRoot;

    private float mBtnWidth = 6;

    void Awake()
    {
        mBtnWidth = Screen.width * 0.03f;
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(mBtnWidth + 20 , 0, mBtnWidth, mBtnWidth), "C"))
        {
            MHGlobalData mHGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            mHGlobalData.ResetSaveData();
        }
    }
}
