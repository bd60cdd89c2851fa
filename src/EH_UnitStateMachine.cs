/// <summary>
/// 采用通用的状态机
/// </summary>
public class EH_UnitStateMachine : SpriteHandler
{
    /// <summary>
    /// Assigned by callers. A null slot makes a switch to that state do nothing.
    /// </summary>
    public SpriteStateBase mIdle;
    public SpriteStateBase mAtk;
    public SpriteStateBase mDie;

    private EntityStateMachine mStateMachine;

    public SpriteStateBase currentState
    {
        get
        {
            return mStateMachine.currentState;
        }
    }

    public EH_UnitStateMachine()
    {

    }

    /// <summary>
    /// 改变状态
    /// </summary>
    public void ChangeState(eCommonState _state)
    {
        SwitchState(_state);
    }
   
    /// <summary>
    /// This is ignored while mIdle is null. Create itself sets no default state.
    /// </summary>
    public void SetIdleDefult()
    {
        if(mIdle != null)
        {
            mStateMachine.SetDefultState(mIdle);
        }
    }

    /// <summary>
    /// The same state instance is reused on every switch to Idle, Atk or Die. Any other value
    /// leaves baseState null, so nothing changes.
    /// </summary>
    private void SwitchState(eCommonState _estate)
    {
        if (!CheckSwitchAble(_estate))
        {
            return;
        }
        SpriteStateBase baseState = null;
        switch (_estate)
        {
            case eCommonState.Idle:
                baseState = mIdle;
                break;
            case eCommonState.Atk:
                baseState = mAtk;
                break;
            case eCommonState.Die:
                baseState = mDie;
                break;
        }
        if(baseState != null)
        {
            mStateMachine.ChangeState(baseState);
        }
    }

    private bool CheckSwitchAble(eCommonState _newState)
    {
        
        return true;
    }

    /// <summary>
    /// Register calls this, so ChangeState, SetIdleDefult, currentState and Update all require
    /// Register to have run.
    /// </summary>
    private void Create()
    {
        SpriteBase m_sprite = mEntity;
        mStateMachine = new EntityStateMachine(m_sprite);
        mStateMachine.mStateChangeEvent += StateChangeEvent;
    }

    private void StateChangeEvent(SpriteStateBase _nexts, SpriteStateBase _last)
    {


    }

    #region 事件

    [EventMethod((int)eEventActionId.PairMotion_SwitchState)]
    private void ChangeStateEvent(Event_PairState_SwitchState _add)
    {
    }


    #endregion

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        Create();
    }

    public override void Destory()
    {
        base.Destory();
    }

    public override void Update()
    {
        mStateMachine.Update();
    }
}
