using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LaunchTests : GameWorld
{
    class SwitchListener
    {
        public List<string> mStages = new List<string>();

        [EventMethod(typeof(Event_Stage_Switch))]
        void OnSwitch(Event_Stage_Switch _event)
        {
            mStages.Add(_event.mNextStage);
        }
    }

    [Fact]
    public void FreshStartReachesStartStageThroughLogo()
    {
        CommonPrefabs();
        LaunchScene.Create();
        SwitchListener listener = new SwitchListener();
        EventInterface.RegistEventListenerGlobal(listener);
        Step(60 * 7);
        Assert.Equal(new List<string>() { "Logo", "Start" }, listener.mStages);
    }
}
