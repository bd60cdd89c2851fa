/*
 * Enums naming UI screens, result-screen states, prepare stages, second-panel types and fly-item
 * kinds, plus delegate types for selection, fly-item end and antique removal callbacks.
 */
using UnityEngine;

public enum eUIType
{
    Logo,
    Start,
    Load,
    Game_OP,
    Game_MainUI,
    Game_Result,
    GameBoss,
    Guide,
}

public enum eGameResultUIState
{
    Antique,
    Skill,
    Result,
    EndText,
    Preorder,
}

public enum ePrepareStage
{
    CrownStage,
    ChestStage,
    SkillStage,
    AltarStage,
}

public enum eSecondPanelType
{
    Select,
    Explain,
}

public enum eFlyItemType
{
    None,
    Crystal,
    Antique,
    SunBadge,
}

public delegate void SelectHandlerDelegate(bool _select);
public delegate void UIFlyItemEndDelegate(GameObject _go);
public delegate void AntiqueWipeOut(UI_AntiqueSingleTary _single);
