/*
 * Holds one current game mode, building a fresh GameModeBase subclass for each requested
 * eGameMode. It calls Exit on the old state before Enter on the new one, and Update forwards to
 * whichever state is current.
 */
using UnityEngine;

public class GameModeMachine
{
    private GameModeBase mCurrentState;

    public GameModeMachine()
    {
        this.mCurrentState = null;
    }

    // 初始化
    public void Init()
    {
    }

    // 从一个状态改变为另一个状态
    public bool ChangeState(eGameMode _estate)
    {
        // 如果当前不为空,那么执行离开上一个状态
        // 也是要做一个条件的过滤
        if (mCurrentState != null)
        {
            if (mCurrentState.mState == _estate)
            {
                // Asking for the mode already running returns false and leaves that state running
                // without an Exit.
                return false;
            }

            mCurrentState.Exit();
        }

        // Exit has already run at this point, so an eGameMode with no case keeps the old, exited
        // state as current and returns false.
        GameModeBase gmb = GetState(_estate);
        if (gmb == null)
        {
            return false;
        }

        gmb.mState = _estate;
        mCurrentState = gmb;
        mCurrentState.Enter();
        return true;
    }

    // 获取某种类型的状态
    private GameModeBase GetState(eGameMode _estate)
    {
        GameModeBase gmb = null;
        // Each call creates a new instance, so a state's fields do not survive leaving and
        // re-entering it.
        switch (_estate)
        {
            case eGameMode.BeginingUI: gmb = new GameStateShowLogo(); break;
            case eGameMode.StartUI: gmb = new GameStateStartUI(); break;
            case eGameMode.MainGame: gmb = new GameStateMainGame(); break;
            case eGameMode.EndUI: gmb = new GameStateMainGame(); break;
        }
        return gmb;
    }

    public void Update()
    {
        if (mCurrentState != null)
        {
            mCurrentState.Update();
        }
    }
}
