/*
 * Runs the start-screen mode: it shows the Start UI on Enter and unregisters its listener on Exit.
 * The StartGame button event hides the Start UI.
 */
using UnityEngine;

public class GameStateStartUI : GameModeBase
{
    private MHUIMgr mUIMgr;
    private MHGlobalData mGlobalData;

    public override void Enter()
    {
        EventInterface.RegistEventListener(this);

        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mUIMgr.ShowUI(eUIType.Start);
    }

    public override void Exit()
    {
        EventInterface.UnRegistEventListener(this);
    }

    public override void Update()
    {
    }

    [EventMethod((int)eEventPriority.Logic)]
    protected void StartGameEvent(Event_UIBtn_StartGame _event)
    {
        // Hides the UI only; choosing the next mode is left to other code.
        mUIMgr.HideUI(eUIType.Start);
    }

}
