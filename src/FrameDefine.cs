/*
 * Shared framework vocabulary: enums for services, stages and stage states, stage change
 * operations, event kinds and thread handler slots, plus event name constants, lifecycle
 * interfaces, and callback delegate types for timers, threads, pipes and value tweens. Only
 * declarations live here.
 */
using UnityEngine;

//框架的枚举、接口和委托

public enum eServiceTable
{
    EventBus,
    Timer,
    Resource,
    LocalResource,
}

public enum eStageTable
{
    Static,
    Loading,
    Logo,
    Start,
    Head,
    Prepare,
    GameRun,
}

public enum eStageState
{
    /// <summary>
    /// None is 0, so a field of this type that was never set reads as None.
    /// </summary>
    None,
    Wait,
    Active,
    HangUp,
    Quit,
    End,
}

public enum eStageChangeOp
{
    /// <summary>
    /// Here too None is 0 and is the default value.
    /// </summary>
    None,
    Replace,
    Push,
    Force,
}

public enum eGeneralPhase
{
    /// <summary>
    /// UnAwake is 0 and so is the default value.
    /// </summary>
    UnAwake,
    Start,
    End,
    Dead,
}

public enum eEventType
{
    Net,
    BroadcastEvent,
    Interface,
}

public enum eGlobalGameEvent
{
    Base_StageEnd,
}

public enum eEventPriority
{
    Logic,
}

public enum eGameEentGroup
{
    Base,
}

public enum eGameEvent
{
    EntityMotionMoveEnd,
}

public enum GameEvent
{
    BOSS_XMoveEnd,
    Entity_MotionMoveEnd,
    LegayAnimation_Event,
}

public enum EventFilterType
{
    unlimit,
}

public enum EventOrder
{
    eEvt_Normal,
}

public enum EventHandlerMode
{
    EventMode,
}

public enum EventDispatchType
{
    Normal,
}

public enum eEventActionId
{
    PairMotion_SwitchState,
    PairMotion_MidAtkEnd,
}

public enum ThreadHandlerType
{
    Type1,
    Type2,
    Type3,
    Type4,
    Type5,
    Type6,
}

//[EventMethod]中所用的事件名
public class GlobRegDef
{
    /// <summary>
    /// EventBus keys dispatch on a method's first parameter type, so these strings tag a method
    /// without choosing its events; SE_ClampBonuses pairs EVE_UnitDead with an Event_State_UnitDead
    /// parameter.
    /// </summary>
    public const string EVE_UnitDead = "Event_State_UnitDead";
    public const string EVE_SKill_Shield = "Event_Skill_Shield";
    public const string PAIREVE_HitJumpStar = "Event_PairState_HitJumpStart";
    public const string SCGEVE_GetRewardObstacle = "Event_Game_GetRewardObstacle";
    public const string SCGEVE_GetSpecialScore = "Event_Game_GetSpecialScore";
    public const string SCGEVE_ChallengeEnd = "Event_Game_ChallengeEnd";
    public const string EVE_HpChange = "Event_State_HpChange";
}

public interface IGameLaunch
{
    /// <summary>
    /// The members mirror Unity's MonoBehaviour message names, so a MonoBehaviour can forward each
    /// one directly.
    /// </summary>
    void Initialize();
    void Update();
    void LateUpdate();
    void FixedUpdate();
    void Awake();
    void Start();
    void OnDestroy();
    void OnApplicationQuit();
    void OnApplicationFocus(bool isFocus);
    void OnApplicationPause(bool isPause);
}

public interface IStateBase
{
    void Initialize();
    void Start();
    void Update();
    void Pause();
    void Recover();
    void Quit();
    void Exit();
    void Destory();
}

public interface ISimpleState
{
    void Initialize();
    void Destory();
}

/// <summary>
/// TimeCallBack passes the TimeTick; the Event_ delegates pass a value and an _isEnd flag.
/// </summary>
public delegate void TimeCallBack(TimeTick _tick);
public delegate void EndDelegate();
public delegate void ThreadExtendMethodStart();
public delegate bool ThreadExtendMethodUpdate();
public delegate void ThreadPipeCallBack(ThreadNetPipe _pipe);
public delegate bool ActionBool();
public delegate void Event_ValueCount(float _value, bool _isEnd);
public delegate void Event_Vector3Tween(Vector3 _value, bool _isEnd);

//只被引用、没有用到其中类型的命名空间
namespace DevTools { }
namespace DataBundle { }
namespace Lib.BelveTixDevTools { }
namespace Games.GlobeDefine { }
namespace Games.LogicObj { }
namespace Games.Arpg_Section { }
namespace GameCmd { }
namespace TELBENIX { }
