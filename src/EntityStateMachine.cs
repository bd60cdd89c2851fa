/// <summary>
/// Keeps one current SpriteStateBase for an entity and switches between states. ChangeState first
/// asks the current state's CanExit and returns false if refused. ForceChangeState skips that
/// check. Both exit the old state, bind the new one to the entity, call Create and then Enter, and
/// then report the new and previous states to mStateChangeEvent. Update runs the current state and
/// falls back to the default state once it reports mIsDone, so SetDefultState must be called before
/// StartUp.
/// </summary>
public struct EntityState
{
    public const int UpdateState = 4;

    public const int UnDefine = 0;


}

public delegate void StateChangeEvent(SpriteStateBase _current, SpriteStateBase _pre);
/// <summary>
/// 用来控制 实体状态机的状态
/// </summary>
public class EntityStateMachine
{
    private SpriteBase mEntity;
    private SpriteStateBase mCurrentState;

    private SpriteStateBase mDefultState;

    public StateChangeEvent mStateChangeEvent;

    public EntityStateMachine(SpriteBase _eneity)
    {
        mCurrentState = null;
        mDefultState = null;
        mEntity = _eneity;
    }

    public SpriteStateBase currentState 
    {
        get { return mCurrentState; }
    }

    public void SetDefultState(SpriteStateBase _defult) 
    {
        mDefultState = _defult;
    }

    public void StartUp() 
    {
        ChangeToDefult();
    }

    public void ChangeToDefult()
    {
        ForceChangeState(mDefultState);
    }

    public void ForceChangeState(SpriteStateBase _estate)
    {
        SpriteStateBase pre = mCurrentState;
        if (mCurrentState != null)
        {
            mCurrentState.Exit();

        }
        _estate.mSprite = mEntity;
        mCurrentState = _estate;
        // Create runs on every entry, so a reused state instance is set up again each time it
        // becomes current.
        mCurrentState.Create(mEntity);
        mCurrentState.Enter();
        if (mStateChangeEvent != null)
        {
            mStateChangeEvent(mCurrentState,pre);
        }
    }

    public bool ChangeState(SpriteStateBase _estate)
    {
        SpriteStateBase pre = mCurrentState;
        if (mCurrentState != null)
        {
            if (!mCurrentState.CanExit(_estate))
            {
                // A refused change leaves the current state running and does not raise the change
                // event.
                return false;
            }
            mCurrentState.Exit();

        }
        _estate.mSprite = mEntity;
        mCurrentState = _estate;
        mCurrentState.Create(mEntity);
        mCurrentState.Enter();
        if (mStateChangeEvent != null)
        {
            mStateChangeEvent(mCurrentState, pre);
        }
        return true;
    }

    public void Update()
    {
        if (mCurrentState != null)
        {
            mCurrentState.Update();
            if (mCurrentState.mIsDone)
            {
                // If the default state itself reports done, it is created and entered again on
                // each update.
                ChangeToDefult();
            }
        }
    }
}
