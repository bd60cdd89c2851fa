/*
 * Base mode whose Enter, Exit and Update GameModeMachine drives.
 */
using UnityEngine;

public class GameModeBase
{
    public eGameMode mState;

    // 进入该状态
    public virtual void Enter() { }
    // 离开该状态
    public virtual void Exit() { }
    // 该状态驻留
    public virtual void Update() { }
}
