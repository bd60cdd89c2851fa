/*
 * Integration tests for the game's run loop, built on GameRunWorld. Each test starts a run with
 * RunGame, advances time with Play, Step or PlayUntil, and then checks two things: the Recorder's
 * event list and the live state of the main player pair, level data and result UI. Recorder events
 * are cleared between phases, so each later list comparison covers only what happened after that
 * point. Result buttons are clicked only after PlayUntil has seen them active, so each phase
 * depends on the one before it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameProcessTests : GameRunWorld
{
    /// <summary>
    /// These getters re-read the game's handlers on every access instead of caching them, so they
    /// follow whatever the current run holds.
    /// </summary>
    static GLP_GeneralHandler General { get { return Game.mGLP_General; } }
    static SpritePair Pair { get { return ToolInterface.GetMoudleHandler<MHUnit>().mainPlayer; } }
    static LevelDataMgr Levels { get { return ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.mLevelDataMgr; } }

    static tk2dUIItem ResultButton(string _name)
    {
        return UI(eUIType.Game_Result).mRoot.FindScriptInChild<tk2dUIItem>(_name);
    }

    //主角死亡：结算界面出现，给出复活(继续)按钮
    static void DieToResult()
    {
        // Kills the player, then waits with a limit of 10 until the revive button is shown.
        Pair.StuckToDead();
        Assert.True(PlayUntil(() => ResultButton("NextBtn").gameObject.activeInHierarchy, 10));
    }

    [Fact]
    public void LevelStartsWhenTheSmokeLifts()
    {
        // The callback sets the life and energy bonuses before the level starts; the asserts of 4
        // lives and 150 energy below are expected with these bonuses in place.
        Recorder rec = RunGame(false, null, () => { Global.mLevelPreData.mADDHp = 1; Global.mLevelPreData.mADDMp = 0.5f; });

        // A normal start switches the stage, lifts the smoke (-1), preorders the UI and resets
        // with true before LevelStart.
        Assert.Equal(new List<string>() { "Stage GameRun", "Smoke -1", "UI Preorder", "Reset True", "LevelStart" }, rec.mEvents);
        Assert.Null(Game.mGLP_Guide);
        Assert.Equal(eGameProcessState.Gaming, Game.mGLP_GameProcess.mRunState);
        Assert.Equal(4, Pair.mPairData.mMaxLife);
        Assert.Equal(4, Pair.mPairData.mLeftLife);
        Assert.Equal(150f, Pair.mPairData.mEnergyMax);
        Assert.False(Pair.mIsDead);
        Assert.Equal(1, ToolInterface.GetMoudleHandler<MHCameraMove>().mRunMode);
        Assert.Same(Levels.RunCreateData, ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.mCurrectCreateData);

        //左半屏上下滑动操纵主角
        float y = Pair.mRoot.transform.position.y;
        // The first slide only has to show the Slide indicator. The slides to 740 and 340, each
        // followed by half a second of play, must move the player more than 100 units up and then
        // down.
        Slide(540);
        Assert.True(ToolInterface.GetMoudleHandler<MHUIMgr>().GetUI(eUIType.Game_OP).mRoot.FindScriptInChild<Transform>("Slide").gameObject.activeSelf);
        Slide(740);
        Play(0.5f);
        float up = Pair.mRoot.transform.position.y;
        Slide(340);
        Play(0.5f);
        float down = Pair.mRoot.transform.position.y;
        Assert.True(up > y + 100);
        Assert.True(down < up - 100);

        //撞到地形减速，撞完恢复相机速度
        float speed = ToolInterface.GetMoudleHandler<MHCameraMove>().Speed;
        // The slowdown lasts 0.1 and must drop forward speed below the camera speed; after 0.5
        // seconds the speed has to be back to exactly the camera speed.
        Pair.BeginSlowDown(null, 0.1f, true);
        Assert.True(Pair.mPairMove.mFowardSpeed < speed);
        Play(0.5f);
        Assert.Equal(speed, Pair.mPairMove.mFowardSpeed);
    }

    static void Slide(float _y)
    {
        // x = 300 puts the touch on the left half of the screen. Step(1) advances one frame so the
        // Moved touch is read.
        Input.SetTouches(new Touch() { position = new Vector2(300, _y), phase = TouchPhase.Moved });
        Step(1);
    }

    //在关卡最后一段死亡，复活后接着飞，不算过关
    [Fact]
    public void DeathOffersReviveAndReviveGoesOn()
    {
        Recorder rec = RunGame();
        // The 30 crystals are checked again after the revive, to show the revive keeps the run's
        // score.
        General.GainCrystal(30);
        int sections = Levels.RunCreateData.mLevelResName.Count;
        // Waits for every section but the last to end, so the death below happens in the final
        // section.
        Assert.True(PlayUntil(() => rec.mEvents.FindAll(e => e == "SectionEnd").Count == sections - 1, 40));
        rec.mEvents.Clear();

        DieToResult();
        Assert.True(Pair.mIsDead);
        Assert.True(ResultButton("EndBtn").gameObject.activeInHierarchy);
        Assert.Equal(new List<string>() { "Dead", "UI EndText" }, rec.mEvents);

        Click(ResultButton("NextBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        // Reviving adds a second UI EndText and resets with false, which keeps the score, then
        // starts the level again without a stage change.
        Assert.Equal(new List<string>() { "Dead", "UI EndText", "UI EndText", "UI Preorder", "Reset False", "LevelStart" }, rec.mEvents);
        Assert.False(Pair.mIsDead);
        Assert.Equal(Pair.mPairData.mMaxLife, Pair.mPairData.mLeftLife);
        Assert.Equal(30, General.mRunCrystalScore);
        // Five more seconds alive shows the run goes on rather than counting as cleared.
        Play(5);
        Assert.False(Pair.mIsDead);
    }

    [Fact]
    public void EndingAtTheResultLeavesForPrepare()
    {
        Recorder rec = RunGame();
        DieToResult();
        rec.mEvents.Clear();

        Click(ResultButton("EndBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("Stage Prepare"), 10));
        Assert.Equal(new List<string>() { "Smoke 1", "Stage Prepare" }, rec.mEvents);
        // Leaving through EndBtn must leave the revive-return flag at 0 once the Prepare stage is
        // reached.
        Assert.Equal(0, Global.mLevelPreData.mIsReviveReturn);
    }

    [Fact]
    public void ReviveItemRevivesWithoutTheResult()
    {
        // With one revive item, death skips the result screen: only one UI EndText appears, and
        // the item count drops to 0.
        Recorder rec = RunGame(false, null, () => Global.mLevelPreData.mRevives = 1);
        rec.mEvents.Clear();

        Pair.StuckToDead();
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        Assert.Equal(new List<string>() { "Dead", "UI EndText", "UI Preorder", "Reset False", "LevelStart" }, rec.mEvents);
        Assert.Equal(0, Global.mLevelPreData.mRevives);
        Assert.False(Pair.mIsDead);
    }

    [Fact]
    public void LevelEndRunsTheResultIntoTheNextLevel()
    {
        Recorder rec = RunGame();
        LevelLogicData first = Levels.RunCreateData;
        rec.mEvents.Clear();

        //回到中线时主角与相机同速前进，不冲到前面
        Transform guide = ToolInterface.GetMoudleHandler<MHCameraMove>().mScreenGuide.transform;
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelEnd"), 40));
        // Measured when LevelEnd fires. After 1.5 seconds the gap must be unchanged when rounded
        // to 0 decimal places, meaning player and camera advance at the same speed.
        float lag = guide.position.x - Pair.mRoot.transform.position.x;
        Play(1.5f);
        Assert.Equal(lag, guide.position.x - Pair.mRoot.transform.position.x, 0);

        Assert.True(PlayUntil(() => ResultButton("GoToNextBtn").gameObject.activeInHierarchy, 40));
        // RemoveAll returns how many SectionEnd events it stripped, which must equal the level's
        // section count; the rest of the list is then compared exactly.
        Assert.Equal(first.mLevelResName.Count, rec.mEvents.RemoveAll(e => e == "SectionEnd"));
        Assert.Equal(new List<string>() { "LevelEnd", "UI EndText", "UI Antique" }, rec.mEvents);
        Assert.Same(first, General.mGameRunData.mLevelCreateData[0]);
        Assert.Equal(first.mLevelResName.Count, first.mStatisticsData.mSectionNumber);
        // The bonus multiplier is compared to 3 decimal places.
        Assert.Equal(1.05f, General.mGameRunData.mBonuses, 3);
        Assert.Empty(General.mAntiqueList);

        Click(ResultButton("GoToNextBtn"));
        Assert.True(PlayUntil(() => rec.mEvents.Contains("LevelStart"), 20));
        // Moving on to the next level goes through the skill UI and preorder with no Reset event,
        // and loads different level data.
        Assert.Equal(new List<string>() { "LevelEnd", "UI EndText", "UI Antique", "UI Skill", "UI Preorder", "LevelStart" }, rec.mEvents);
        Assert.NotSame(first, Levels.RunCreateData);
        Assert.False(Pair.mIsDead);
    }

    /// <summary>
    /// Builds a bare stamp on a new GameObject named after the type; callers set the subtype and
    /// other fields afterwards.
    /// </summary>
    static T Stamp<T>(eEditorSpriteType _type) where T : SpriteStampBase
    {
        T stamp = new GameObject(_type.ToString()).AddComponent<T>();
        stamp.mBaseType = _type;
        return stamp;
    }

    [Fact]
    public void ScoringEventsRaiseTheRunsValues()
    {
        Recorder rec = RunGame();
        SStamp_Reward crystal = Stamp<SStamp_Reward>(eEditorSpriteType.Reward_Crystal);
        SStamp_Reward advanced = Stamp<SStamp_Reward>(eEditorSpriteType.Reward_Crystal);
        advanced.mSubType = RewardCrystalSubType.Advanced;
        SStamp_RewardObstacle rune = Stamp<SStamp_RewardObstacle>(eEditorSpriteType.Reward_Obstacle);
        rune.mSubType = RewardObstacleSubType.RuneBox_Normal;
        SStamp_Enemy enemy = Stamp<SStamp_Enemy>(eEditorSpriteType.Enemy);
        enemy.mSubType = EnemySubType.JumpBug;
        enemy.mIsElite = true;
        SpriteUnit enemyUnit = new SpriteUnit(eSpriteType.Enemy) { mSpriteStamp = enemy };

        // Each of the four broadcasts adds one entry to the recorded crystal totals, which are
        // running sums.
        EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = crystal });
        EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = advanced });
        EventInterface.BroadCastEvent(new Event_Game_GetRewardObstacle() { mGetType = rune });
        EventInterface.BroadCastEvent(new Event_State_UnitDead() { mDeadSpr = enemyUnit, mDieType = eUnitDieType.AllMidAtk });

        //障碍约33、敌人约66(各有5%浮动)，跳虫按1.5倍
        GameRunData run = General.mGameRunData;
        Assert.Equal(4, rec.mRunCrystal.Count);
        // Traced: the normal crystal gives 10 and the advanced one gives 50 (60 total). The rune
        // box adds 33 ±5%, about 31–35. The elite jump bug adds 66 × 1.5 = 99 ±5%, about 94–104,
        // inside 93–104.
        Assert.Equal(10f, rec.mRunCrystal[0]);
        Assert.Equal(60f, rec.mRunCrystal[1]);
        Assert.InRange(rec.mRunCrystal[2] - 60, 31, 35);
        Assert.InRange(rec.mRunCrystal[3] - rec.mRunCrystal[2], 93, 104);
        Assert.Equal(rec.mRunCrystal[3], General.mRunCrystalScore);
        Assert.Equal(General.mRunCrystalScore, run.mCrystalScore);
        // The seven counters are packed into arrays so one assertion shows all of them at once.
        Assert.Equal(new int[] { 1, 1, 1, 1, 1, 1, 1 }, new int[] { run.mCrystal, run.mAdvancedCrystal, run.mRuneStone, run.mKillEmenyAmout, run.mKillEliteEnemy, run.mClampEnemy, run.mL1JumpBug });

        // A reset with false keeps the score; a reset with true clears both the global and per-run
        // score.
        EventInterface.BroadCastEvent(new Event_Game_StartToReset() { mIsClearSocre = false });
        Assert.Equal(General.mRunCrystalScore, run.mCrystalScore);
        EventInterface.BroadCastEvent(new Event_Game_StartToReset() { mIsClearSocre = true });
        Assert.Equal(0, General.mRunCrystalScore);
        Assert.Equal(0, run.mCrystalScore);
    }

    [Fact]
    public void GuideModeRunsTheGuideInsteadOfTheGameProcess()
    {
        Recorder rec = RunGame(true);

        // Guide mode closes the smoke first and has no UI Preorder or LevelStart; the game process
        // is never created.
        Assert.Equal(new List<string>() { "Smoke 1", "Stage GameRun", "Smoke -1", "Reset True" }, rec.mEvents);
        Assert.Null(Game.mGLP_GameProcess);
        Assert.NotNull(Game.mGLP_Guide);
        Assert.Equal(1, Global.mGameSaveData.mGuide);
        tk2dUIItem back = UI(eUIType.Guide).mRoot.FindScriptInChild<tk2dUIItem>("BackBtn");
        Assert.True(back.gameObject.activeInHierarchy);

        Click(back);
        // Clicking Back ends the guide page, and the section then ends with the player still alive
        // and the button still shown.
        Assert.True(PlayUntil(() => rec.mEvents.Contains("SectionEnd"), 30));
        Play(1);
        Assert.Equal(new List<string>() { "Smoke 1", "Stage GameRun", "Smoke -1", "Reset True", "GuidePageEnd", "SectionEnd" }, rec.mEvents);
        Assert.True(back.gameObject.activeInHierarchy);
        Assert.False(Pair.mIsDead);
    }

    //段落里的挑战触发器：激活即开始，限时内不受伤为成功
    static void Challenge(float _time)
    {
        // Builds a one-trigger section in code, 1000 wide and placed 300 ahead of the player. The
        // trigger sits under the FixedLayer/Other/Challenge path and has a Model child with an
        // Animation component.
        GameObject root = new GameObject("ChallengeSection");
        root.AddComponent<SectionRootStamp>().mWidth = 1000;
        root.transform.position = Pair.mRoot.transform.position + new Vector3(300, 0, 0);
        Child(root, "ConfigLayer");
        GameObject trigger = Child(Child(Child(root, "FixedLayer"), "Other"), "Challenge");
        Child(trigger, "Model").AddComponent<Animation>();
        SStamp_Trigger stamp = trigger.AddComponent<SStamp_Trigger>();
        stamp.mBaseType = eEditorSpriteType.Trigger;
        stamp.mTriggerResult = eEditorTriggerResult.Challenge;
        stamp.mChallenge.mChallengeType = eChallengeType.InTimeHurt;
        stamp.mChallenge.mLogicType = eChallengeLogicType.NoHurt;
        stamp.mChallenge.mTimeLimit = _time;
        stamp.mConfigPrefabe = Prefab("Test/EndBoxConfig");
        // Setting the tray up as a section unit fires ChallengeStart at once, as the next test
        // checks right after the call.
        SectionTray tray = new SectionTray();
        tray.Init(root.GetComponent<SectionRootStamp>());
        ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory.SetUpSectionUnit(tray);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ChallengeStartsAndEndsWithItsReward(bool _hurt)
    {
        Recorder rec = RunGame();
        rec.mEvents.Clear();
        int score = General.mRunCrystalScore;

        Challenge(2);
        Assert.Equal(new List<string>() { "ChallengeStart" }, rec.mEvents);
        Play(1);
        if (_hurt) Pair.BeInjure(null);
        Play(0.9f);
        // At 1.9 seconds, inside the 2-second limit, the hurt run already has its end event while
        // the clean run only has its start.
        Assert.Equal(_hurt ? 2 : 1, rec.mEvents.Count);
        Play(2);

        // The hurt run ends with code 3 and the clean run with code 1; only the clean run counts a
        // challenge and changes the crystal score.
        Assert.Equal(new List<string>() { "ChallengeStart", _hurt ? "ChallengeEnd 3" : "ChallengeEnd 1" }, rec.mEvents);
        Assert.Equal(_hurt ? 0 : 1, General.mGameRunData.mChallengeAmout);
        Assert.Equal(_hurt, General.mRunCrystalScore == score);
    }
}
