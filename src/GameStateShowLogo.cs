/*
 * Runs the logo mode: it registers for events, shows the Logo UI and schedules TimeClick through
 * TimeInterface.AddTimer with 3.0f and a count of 1. Exit hides the Logo UI.
 */
using UnityEngine;

public class GameStateShowLogo : GameModeBase
{
    private MHUIMgr mUIMgr;
    private MHGlobalData mGlobalData;

    public override void Enter()
    {
        EventInterface.RegistEventListener(this);

        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mUIMgr.ShowUI(eUIType.Logo);
        TimeInterface.AddTimer(3.0f, TimeClick, 1, false);
    }

    private void TimeClick(TimeTick _tt)
    {
    }

    public override void Exit()
    {
        mUIMgr.HideUI(eUIType.Logo);
    }

    public override void Update()
    {
    }
}
