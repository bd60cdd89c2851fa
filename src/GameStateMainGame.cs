/*
 * Runs the main-game mode. On Enter it registers itself for local and global events and looks up
 * the global data, map, unit and UI module handlers. It also creates a DemoUI object whose level
 * callback rebuilds the map, then prepares units and map and shows the Load UI. Methods tagged
 * EventMethod react to focus, map-load, back-to-start, revive and continue events, and Exit undoes
 * both listener registrations.
 */
using UnityEngine;

public class GameStateMainGame : GameModeBase
{
    private MHGlobalData mGlobalData;
    private MHMap mMap;
    private MHUnit mUnit;
    private MHUIMgr mUIMgr;

	private DemoUI mDemoUI;


    private int mLevel;

    /// <summary>
    /// Called on every Enter, so each entry adds another DemoUI GameObject.
    /// </summary>
    private void Init()
    {
        EventInterface.RegistEventListener(this);
        EventInterface.RegistEventListenerGlobal(this);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();


        // 临时代码
        GameObject go = new GameObject();
        this.mDemoUI = go.AddComponent<DemoUI>();
        // Ties the DemoUI's level choice back to LevelCallBack on this state.
        mDemoUI.mLevelBack = new LevelBack(LevelCallBack);
        mLevel = 0;
    }

    // 为了关卡数据而存活,临时代码，用来控制本地的数据而已
    protected void LevelCallBack(int level)
    {
        // The level arrives 1-based and is stored 0-based: choosing level 3 sets mLevel to 2.
        mLevel = level - 1;
        ClearStuff();
        mMap.PrepareMainGame();

        // Only x and y of the player root go back to 0; z keeps its current depth.
        Vector3 loc_pos = mUnit.mainPlayer.mRoot.transform.position;
        mUnit.mainPlayer.mRoot.transform.position = new Vector3(0.0f, 0.0f, loc_pos.z);
    }

    public override void Enter()
    {
        Init();
        ResetData();

		// Units are prepared before the map, the same order ResetGame uses.
		mUnit.PrepareMainGame();
		mMap.PrepareMainGame();

		mUIMgr.ShowUI(eUIType.Load);
	}

    // 对之前数据的清除
    private void ResetGame()
    {
        ClearStuff();

        mUnit.PrepareMainGame();
        mMap.PrepareMainGame();
        mUIMgr.ShowUI(eUIType.Load);
    }

    // 确定能玩，需要开始的函数
    private void StartGameReal()
    {
    }

    // 临时代码
    private void ClearStuff()
    {
        ResetData();
    }

    // 数据相关
    private void ResetData()
    {
    }


    [EventMethod((int)eEventPriority.Logic)]
    protected void OnApplicationFocus(Event_System_OnApplicationFocus _focus)
    {
        if (!_focus.isFocus)
        {
        }
    }

    [EventMethod((int)eEventPriority.Logic)]
    protected void GameMapResLoadCompelete(Event_Game_MapLoadComplete _resOver)
    {
        StartGameReal();
    }

    [EventMethod((int)eEventPriority.Logic)]
    protected void BackStartUIEvent(Event_UI_BackStartUI _back)
    {
        // Clears data only; the listeners stay registered until Exit.
        ClearStuff();
    }

    [EventMethod((int)eEventPriority.Logic)]
    protected void ReviveGame(Event_UI_Revive _revive)
    {
        mUnit.PlayerReVive();
    }

    [EventMethod((int)eEventPriority.Logic)]
    protected void ContinueGame(Event_UI_ContinueGame _loop)
    {
    }

    public override void Exit()
    {
        // Undoes both registrations made in Init.
        EventInterface.UnRegistEventListener(this);
        EventInterface.UnRegistEventListenerGlobal(this); 
    }

    public override void Update()
    {
    }
}
