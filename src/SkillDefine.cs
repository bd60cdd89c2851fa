//技能组,技能ID = 组*10 + 等级
public enum eSkillConfig
{
    None = 0,
    /// <summary>
    /// BigSkillNull shares 0 with None, so Shield is 1 and each later entry counts on by one. Under
    /// the group * 10 + level rule, CrystalBite (6) at level 2 is 62. Inserting an entry shifts
    /// every later group and every ID derived from it.
    /// </summary>
    BigSkillNull = None,
    //游戏中的技能
    Shield,
    EnSpeedUp,
    Feelwell,
    FeelBlood,
    CrystalExploit,
    CrystalBite,
    CrystalSearch,
    CrystalBug,
    Cleaner,
    UpgradeWave,
    ClampBonuses,
    Spark,
    Confident,
    ChallengeBlood,
    ChallengeBonuses,
    SpecialFind,
    StoneFind,
    BoxBonuses,
    StoneBonuses,
    InfiniteEn,
    //准备界面的道具
    ItemHPMax,
    ItemENMax,
    ItemBonuses,
    ItemRevive,
    RamdonSkill,
    //结算界面的购买
    BuyRecover,
    BuySunBadge,
    BuyBonuses,
    //永久加成
    MoreCrystal,
    DifficultyBreak,
    MaxSkillOut,
    MaxItemBuy,
    SunBadgeLimite,
    MoreAntique,
    Surprise,
}

public enum eSkillType
{
    /// <summary>
    /// GameSkill starts at 1, so a default eSkillType (0) matches no named member.
    /// </summary>
    GameSkill = 1,
}

public enum eSkillChangeType
{
    None,
    Skill,
    Heart,
    SunBadge,
    Bonuses,
}
