/// <summary>
/// Shared enums and constants for preferences, language, game modes, guides, level sections, reward
/// sources, value changes, store items, Game Center ids, smoke states and load types.
/// </summary>
public enum ePrefsKey
{
    SoundSwitch,
    SoundEftSwitch,
}

public enum eLanguageStr
{
    None,
    Chinese,
    English,
}

public enum DevelopMode
{
}

public enum eGameMode
{
    BeginingUI,
    StartUI,
    MainGame,
    EndUI,
}

public enum eGameTopMode
{
    Show,
    Home,
    Game,
}

public enum eGuideType
{
    None,
    Single,
}

public enum eLevelSectionType
{
    None,
    FreeMode,
    SpecialMode,
    BossMode,
    GuideMode,
}

public enum eGroupDifficulty
{
}

//奖励获得的途径
public enum eRewardGetWay
{
    CrystalBox,
    Challenge,
    EndBox,
    Enemy,
    Obstacle,
    Skill,
    SpecialReward,
    Antique,
}

//日月精华等级
public static class eAntiqueLevel
{
    public const int Level1 = 1;
    public const int Level2 = 2;
    public const int Level3 = 3;
    public const int Level4 = 4;
    public const int Level5 = 5;
}

public enum eChangeValueType
{
    RunCrystal,
    Antique,
    Bonuses,
    SunBadge,
}

public enum eStoreCommodity
{
    Area2,
    Area3,
    Gold50000,
    Gold110000,
    Gold170000,
}

public enum eGameCenterStr
{
    rankscore,
    rankgold,
    achievement001,
    achievement002,
    achievement003,
    achievement004,
    achievement1001,
    achievement1002,
    achievement1003,
    achievement1004,
    achievementarea1,
    achievementarea2,
    achievementarea3,
}

public enum eGameProcessState
{
    Gaming,
}

//黑烟过场的状态(LoadBlackSmoke.state)
public enum eGameActiveState
{
    /// <summary>
    /// Close and HideSmoke share -1, so they compare equal, and ToString on that value may return
    /// either name.
    /// </summary>
    Close = -1,
    HideSmoke = -1,
    Open = 1,
}

public enum eLoadSmokeState
{
    Break = -1,
    Back = 1,
}

public enum eLoadType
{
    /// <summary>
    /// GameRun is explicitly 1, so a default eLoadType of zero has no named member.
    /// </summary>
    GameRun = 1,
}
