/*
 * Checks that a fresh launch goes through Logo and then Start, and that clicking the top-left
 * launch button resets the guide value both in memory and in the saved file.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class LaunchTests : GameWorld
{
    [Fact]
    public void FreshStartReachesStartStageThroughLogo()
    {
        Assert.Equal(new List<string>() { "Logo", "Start" }, StartGame());
    }

    [Fact]
    public void TestLaunchButtonResetsTheSave()
    {
        StartGame();
        Global.mGameSaveData.mGuide = 1;
        Global.SaveData();
        //按钮在屏幕左上角
        Vector3 button = new Vector3(Screen.width * 0.03f * 1.5f + 20, Screen.height - 10, 0);
        Input.SetMouse(button, true);
        Step(1);
        Input.SetMouse(button, false);
        Step(1);
        Assert.Equal(0, Global.mGameSaveData.mGuide);
        Assert.Equal(0, JsonMapper.ToObject<GameSaveData>(SaveSystem.instance.LoadFile()).mGuide);
    }
}
