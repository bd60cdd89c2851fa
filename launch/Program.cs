/*
 * Builds the launch scene hierarchy in code, then runs the engine loop for a set number of frames.
 * Create leaves the "Launch" object inactive while it adds ManualData (with mOpenPurchase on),
 * TestLaunch and GameLaunch. It then builds the cameras and UI objects before activating Launch,
 * so Unity wakes those components only once the hierarchy exists.
 */
using System;
using UnityEngine;

//启动场景：Unity播放器加载启动场景时做的事
public class LaunchScene
{
    //代码按名字查找的启动场景物体
    public static GameObject Create()
    {
        GameObject launch = new GameObject("Launch");
        launch.SetActive(false);
        ManualData manual = launch.AddComponent<ManualData>();
        manual.mOpenPurchase = true;
        launch.AddComponent<TestLaunch>();
        launch.AddComponent<GameLaunch>();

        GameObject cameraRoot = new GameObject("MainCameraRoot");
        AddCamera("MainCamera", cameraRoot);
        // FarCamera and UICamera are scene roots, unlike MainCamera, which sits under
        // MainCameraRoot.
        AddCamera("FarCamera", null);
        GameObject uiCamera = AddCamera("UICamera", null);
        GameObject uiRoot = AddChild("UIRoot", uiCamera);
        GameObject logo = AddChild("UI_Logo", uiRoot);
        AddChild("LogoRoot", logo).AddComponent<SpriteRenderer>();
        AddChild("LorvitorPic", logo);
        logo.SetActive(false);

        launch.SetActive(true);
        return launch;
    }

    static GameObject AddCamera(string _name, GameObject _parent)
    {
        GameObject camera = AddChild(_name, _parent);
        camera.AddComponent<tk2dCamera>();
        return camera;
    }

    static GameObject AddChild(string _name, GameObject _parent)
    {
        GameObject obj = new GameObject(_name);
        if (_parent != null)
        {
            // Passing false keeps the child's identity local transform, so it sits at its parent's
            // origin.
            obj.transform.SetParent(_parent.transform, false);
        }
        return obj;
    }

    public static void Main(string[] _args)
    {
        // The frame count comes from the first argument, or 600 by default; at a step of 1/60 that
        // is 10 seconds of simulated time. A non-numeric argument makes int.Parse throw.
        int frames = _args.Length > 0 ? int.Parse(_args[0]) : 600;
        Create();
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(1f / 60);
        }
    }
}
