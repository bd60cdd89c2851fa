//条件ID,与条件表的id一致
public enum eConditionConfig
{
    /// <summary>
    /// Following members count up by one, so MainTaskComplete is 2000002 and UnLockSecen3 is
    /// 2000020.
    /// </summary>
    TreasureChestsComplete = 2000001,
    MainTaskComplete,
    GainCrystalTotal,
    GainGoldTotal,
    KillEmenyTotal,
    DestroyCrystalBoxTotal,
    ChallengeCompleteTotal,
    GainAntiqueTotal,
    GainSpacialRewardTotal,
    DestroyRuneStoneTotal,
    GainCrystal,
    GainGold,
    KillEmeny,
    DestroyCrystalBox,
    ChallengeComplete,
    GainAntique,
    GainSpecialReward,
    DestroyRuneStone,
    UnLockSecen2,
    UnLockSecen3,
    /// <summary>
    /// The explicit value leaves 2000021 unused; counting resumes here and ends with L3GetIceBall
    /// at 2000059.
    /// </summary>
    ThroughSpecialLevel = 2000022,
    ThroughBossLevel,
    ThroughLevelX,
    LevelNoHarm,
    FlyLevelNoHarm,
    FlyLevelChallenge,
    FlyLevelGainGold,
    ThroughLoopX,
    SpeedGainCrystal,
    SpeedKillEnemy,
    ClampEnemy,
    BonusesReach,
    GetItem,
    KillEliteEnemy,
    GainAdvancedCrystalTotal,
    GainAdvancedCrystal,
    BuySkills,
    GainSunBadge,
    GainSunBadgeTotal,
    LessHarmThrough,
    L1GetSoreheadFlower,
    L1GetCrystalFlower,
    L1KillFatBug,
    L1KillJumpBug,
    GainEvaluateS,
    GainEvaluateA,
    GainBossEvaluateS,
    GainBossEvaluateA,
    L2DegradeThorns,
    L2KillNincada,
    L2KillFiremoth,
    L2GetCactus,
    L2GetSmashFlower,
    L3KillSpider,
    L3KillDorado,
    L3GetTrickFlower,
    L3GetEatLighter,
    L3GetIceBall,
}

public enum EMissionScene
{
    /// <summary>
    /// Starting at 1 means no scene has the value 0, which is what an unassigned field holds.
    /// </summary>
    SCENE_ONE = 1,
    SCENE_TWO,
    SCENE_THREE,
}

//任务状态:>=0 当前条件的序号, -1 完成, -2 宝箱任务待领取
public static class EMissionState
{
    /// <summary>
    /// Under the scheme above, UnLock's 0 is also the index of the first condition.
    /// </summary>
    public const int UnLock = 0;
}

//条件类型
public enum eMissionConditionType
{
    /// <summary>
    /// Level is 1, so 0 has no named condition type.
    /// </summary>
    Level = 1,
}
