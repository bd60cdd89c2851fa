/*
 * Enum and delegate types shared by units, combat, animation, bosses and challenges, with no logic
 * of their own. Members without explicit values are numbered from 0 in order, so an unset field
 * takes the first member. Inserting or reordering members changes the stored number of every later
 * member, including values saved in serialized prefab fields.
 */
using UnityEngine;

//单位、战斗、动画的枚举与委托

//精灵类型
public enum eSpriteType
{
    /// <summary>
    /// The numbers here differ from eEditorSpriteType: Enemy is 3 here but 0 there, and Player,
    /// Pair, UI, Spline and Challenge have no editor member. An integer cast between the two enums
    /// therefore does not match names.
    /// </summary>
    Player,
    Pair,
    UI,
    Enemy,
    Boss,
    Bullet,
    Trap,
    Item,
    Trigger,
    Generate,
    Spline,
    Challenge,
    Reward_Crystal,
    Reward_Obstacle,
    Reward_Special,
}

//编辑器里配置的精灵类型
public enum eEditorSpriteType
{
    /// <summary>
    /// A stamp whose mBaseType was never set reads as Enemy, and the crystal and blood skills count
    /// such a sprite's death as an enemy kill.
    /// </summary>
    Enemy,
    Boss,
    Bullet,
    Trap,
    Item,
    Trigger,
    Generate,
    Reward_Crystal,
    Reward_Obstacle,
    Reward_Special,
}

//触发器的结果
public enum eEditorTriggerResult
{
    Spline,
    Item,
    CreateReward,
    CreateCrystalBug,
    Challenge,
}

//单位死亡的方式
public enum eUnitDieType
{
    None,
    /// <summary>
    /// SE_Cleaner passes Touch when it kills bullets.
    /// </summary>
    Touch,
    Sprite,
    HalfMidatk,
    AllMidAtk,
    BOOM,
}

//单位移动方式
public enum eUnitMoveType
{
    Defult,
    Straight,
    Player_Straight,
    Player_RandomPot,
    Target_MoveByPoint,
    MoveBack,
    BossMove,
    SinMove,
}

//动画名
public enum eAnimationState
{
    idle,
    idleout,
    normalfly,
    sprint,
    midatk,
    hitjump,
    goodjump,
    injure,
    block,
    attack,
    attack1,
    preatk,
    preskill,
    shootskill,
    endskill,
    born,
    goout,
    dead,
}

//动画事件
public enum eAnimationEventType
{
    None,
    atk,
    end,
}

//动画曲线采样数据
public enum eAnimationData
{
    SinMove,
    FiremothMove,
    FiremothMove1,
}

//组合的动作类型
public enum ePairMoveType
{
    None,
    idle,
    EndIdle,
    normalfly,
    sprint,
    midatk,
    jump,
    shrinkJump,
    rollmid,
    injureBreak,
    dead,
}

//组合的移动状态
public enum ePairMoveState
{
    None,
    Free,
    Spline,
    SceneMove,
}

//组合的状态
public enum ePairState
{
    Free,
    normalfly,
    Sprint,
    midAtk,
    invalidAtk,
    hitJump,
    ShrinkJump,
    Rollback,
    Dead,
}

//通用单位状态
public enum eCommonState
{
    Idle,
    Atk,
    Die,
}

public enum EnemySubType
{
    SpinBug,
    TinyFly,
    JumpBug,
    PlierBug,
    FatBug,
    Nincada,
    SkullFly,
    Firemoth,
    /// <summary>
    /// CrystalBug has the value 8 and is the subtype SE_CrystalBug checks on a dead enemy's stamp.
    /// </summary>
    CrystalBug,
    Spider,
    Dorado,
    JellyfishNormal,
    JellyfishSlowDown,
    JellyfishBoom,
    Honeybee,
    HugeMouth,
    ThunderHead,
}

public enum ItemSubType
{
    SpeedUp,
    Enenger,
    BOSSAtk,
    EndBox,
}

public enum RewardObstacleSubType
{
    RuneBox_Normal,
    RuneBox_Switch,
    RuneBox_Mushroom,
    RuneBox_IceItem,
    CrystalBox,
}

public enum RewardSpecialSubType
{
    SoreheadFlower,
    CrystalFlower,
    CactusFlower,
    SmashFlower,
    BoomFlower,
    EatLightFlower,
    FrezeCrystalFlower,
    GrowTreeFlower,
}

public enum RewardCrystalSubType
{
    Normal,
    Advanced,
}

public enum eSubTrapType
{
    GrownTree,
    MagnetJellyfish,
    FireTrap,
    IceGlandTrap,
    SpitBalloon,
    BoomFlower,
    IceThorn,
}

//子弹
public enum BulletMoveType
{
    Straight,
    LeftStraight,
    RightRise,
    Rise,
    SinCurve,
    TraceHead,
    HangRoot,
}

public enum BulletHarmType
{
    NoHarm,
    MagnetJellyfish,
}

public enum eBulletSpeedType
{
    NoSpeedUp,
    SpeedUp,
}

public enum eBulletAppearPosType
{
    BossPos1,
    BossPos2,
    BossAround,
    Side,
    SideOut,
}

public enum eBulletOutType
{
    Average,
    Random,
    PlayerPos,
}

public enum eShootBulletMode
{
    NoTarget_LeftScatter,
    Target_Scatter,
}

public enum eShootStrategyType
{
    Elite,
    Side,
    Boss,
}

public enum eAttackModeStrategy
{
    None,
    Side,
    Boss,
}

public enum eBOSSMode
{
    None,
    BOSS_Prepare,
    BOSS_Attack,
    Boss_Dead,
}

public enum eBossMoveType
{
    None,
    RandomMove,
    FollowAtk,
    RandomAtk,
    AverageAtk,
}

public enum eEliteAnimationType
{
    ToIdle,
    Strike,
    StartToAtk,
    EndToAtk,
    Injured,
    /// <summary>
    /// Max equals 5, the number of members above it.
    /// </summary>
    Max,
}

//行为配置
public enum eConfigIdleType
{
    NoIdle,
    Normal,
    NoAnimation,
}

public enum eConfigAtkType
{
    NoAtk,
    Shooter,
    JumpAtk,
    PlierAtk,
    FatBorn,
    SkullFlyAtk,
    NincadaAtk,
    Spider,
    Dorado,
    ThunderHeadAtk,
    HoneybeeAtk,
    HugeMouth,
    ShootSkull,
}

public enum eConfigDieType
{
    NoDie,
    Vanish,
    Simulation,
    ChangeState,
    Animation,
    PreEffectAnimation,
    Fix_JumpBug,
    Jellyfish,
    RuneStone,
    ShootSkull,
    BOSSDie,
}

//碰撞体是伤害还是触发
public enum eTriggerOrHarmType
{
    /// <summary>
    /// With no None member, an unset collider stamp reads as Body.
    /// </summary>
    Body,
    Harm,
    SpawBullet,
}

//被怎样摧毁
public enum eDestroyType
{
    /// <summary>
    /// With no None member, an unset destroy type reads as Touch.
    /// </summary>
    Touch,
    Sprint,
    MidAtk,
    Both,
}

public enum eActionTriggerType
{
    DistanceX,
    ObjDead,
}

//挑战
public enum eChallengeType
{
    ObjDead,
    OverHitJump,
    InTimeHurt,
}

public enum eChallengeTriggerType
{
    Sparkle,
    ObjDead,
}

public enum eChallengeLogicType
{
    None,
    AtkEnemy,
    ClampEnemy,
    GetReward,
    HitJump,
    NoHurt,
}

public enum eOutLineColor
{
    Red,
    Blue,
}

//镜头移动方式
public enum CameraMoveType
{
    Self,
    Follow,
}

public delegate void MotionTypeDelete();
/// <summary>
/// The two DG delegates pass the SpritePlayer along with the 2D collider or collision, while the
/// Common ones pass only the other object.
/// </summary>
public delegate void TriggerEventDG(Collider2D _other, SpritePlayer _self);
public delegate void CollisionEventDG(Collision2D _other, SpritePlayer _self);
public delegate void CommonTriggerEvent2D(Collider2D _other);
public delegate void CommonCollisionEvent2D(Collision2D _other);
public delegate void ColliderEventCall(GameObject _obj);
public delegate void StartToShootDelegate(SBS_BulletData _data);
public delegate void AnimationEventCallBack(string _type, string _name);
