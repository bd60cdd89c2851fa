/// <summary>
/// 采用通用的状态机
/// </summary>
public class EH_StateMachine : SpriteHandler
{
    private EntityStateMachine mStateMachine;

    public SpriteStateBase currentState
    {
        get
        {
            return mStateMachine.currentState;
        }
    }
   

    public void ChangeState(SpriteStateBase _base)
    {
        // The success result of the change is discarded.
        mStateMachine.ChangeState(_base);
    }

    public void ChangeDelfult()
    {
        mStateMachine.ChangeToDefult();
    }

    /// <summary>
    /// Register calls this, so currentState, ChangeState and Update need Register first. The
    /// machine starts with EState_DefultAnimation as its default, and each change is rebroadcast on
    /// the entity as Event_State_ChangeEvent.
    /// </summary>
    private void Create()
    {
        SpriteBase spr = mEntity;
        EState_DefultAnimation defult = new EState_DefultAnimation();
        mStateMachine = new EntityStateMachine(spr);
        mStateMachine.SetDefultState(defult);
        mStateMachine.mStateChangeEvent += StateChangeEvent;
    }

    private void StateChangeEvent(SpriteStateBase _nexts, SpriteStateBase _last)
    {
        Event_State_ChangeEvent add = new Event_State_ChangeEvent();
        add.mNextState = _nexts;
        add.mLastState = _last;
        mEntity.BroadCastEvent(add);
    }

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
