/*
 * Unity entry component. Awake creates a GameMgr, caps the frame rate at 60 and calls its Awake.
 * The remaining Unity lifecycle, application and mouse messages are forwarded to it, except
 * OnEnable, OnDisable and OnGUI, which do nothing.
 */
using UnityEngine;

public class GameLaunch : MonoBehaviour
{
    public GameManager mGameLaunch;

    void Awake()
    {
        // Created in Awake, which Unity runs before Start, so the manager's Awake always precedes
        // its Start.
        mGameLaunch = new GameMgr();
        // targetFrameRate is a request; Unity ignores it on platforms where vSync controls the
        // frame rate.
        Application.targetFrameRate = 60;//游戏帧数

        mGameLaunch.Awake();
    }

    // Update is called once per frame
    void Update()
    {
        mGameLaunch.Update();
    }

    void LateUpdate()
    {
        mGameLaunch.LateUpdate();
    }

    void FixedUpdate()
    {
        mGameLaunch.FixedUpdate();
    }

    void Start()
    {
        mGameLaunch.Start();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        mGameLaunch.OnDestroy();
    }

    void OnApplicationQuit()
    {
        mGameLaunch.OnApplicationQuit();
    }

    void OnApplicationFocus(bool isFocus)
    {
        mGameLaunch.OnApplicationFocus(isFocus);
    }

    void OnApplicationPause(bool isPause)
    {
        mGameLaunch.OnApplicationPause(isPause);
    }

    void OnMouseEnter()
    {
        mGameLaunch.OnMouseEnter();
    }

    void OnMouseOver()
    {
        mGameLaunch.OnMouseOver();
    }

    void OnMouseExit()
    {
        mGameLaunch.OnMouseExit();
    }

    void OnMouseDown()
    {
        mGameLaunch.OnMouseDown();
    }

    void OnMouseUp()
    {
        mGameLaunch.OnMouseUp();
    }

    void OnMouseDrag()
    {
        mGameLaunch.OnMouseDrag();
    }

    void OnGUI()
    {
    }
}
