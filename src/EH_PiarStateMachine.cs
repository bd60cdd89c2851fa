/*
 * Drives the couple's behaviour through an EntityStateMachine. Public actions map to ePairState
 * values, and SwitchState builds a new state object for each request. A successful change is
 * recorded in mNowState and rebroadcast on the entity as Event_State_ChangeEvent. Vertical input
 * passes straight through to EH_PairMove. Attack calls are linked by mFixShortTime and
 * mIsSkinInvalidState. mFixShortTime is a 0.3-second window opened when an attack starts from
 * normal flight and counted down in Update. mIsSkinInvalidState is set when an attack ends without
 * qualifying for a hit jump. Init must supply both handlers first, and Register creates the
 * machine and subscribes to entity events.
 */
using UnityEngine;
using DevTools;

/// <summary>
/// 进入
/// 出去的携带参数
/// </summary>
public class StateParameter
{
    //0 心伤  1 被拉下
    public int mRollBackState;
}

/// <summary>
/// 男友力状态机实现
/// </summary>
public class EH_PiarStateMachine : SpriteHandler
{
    /// <summary>
    /// 显示逻辑
    /// </summary>
    private EH_PairMotion mPairMotion;
    /// <summary>
    /// 移动逻辑
    /// </summary>
    private EH_PairMove mPairMove;

    /// <summary>
    /// Updated only when ChangeState reports success.
    /// </summary>
    public ePairState mNowState;

    private EntityStateMachine mStateMachine;
    private StateParameter mStateParameter;

    #region 持续 没命中的状态
    /// <summary>
    /// Set when an attack ends without a hit jump; MidAtkEndEvent then returns to normal flight
    /// instead of sprinting. StartToAtk clears it.
    /// </summary>
    private bool mIsSkinInvalidState;
    /// <summary>
    /// 修正值必须在0.3秒内
    /// </summary>
    private float mFixShortTime = -1;
    #endregion

    public SpriteStateBase currentState
    {
        get
        {
            return mStateMachine.currentState;
        }
    }

    public EH_PiarStateMachine()
    {

    }

    public void Init(EH_PairMotion _motion, EH_PairMove _move)
    {
        mPairMotion = _motion;
        mPairMove = _move;
    }

	#region 操作状态

    public void StartToFreeFly()
    {
        SwitchState(ePairState.Free);
    }

    /// <summary>
    /// 点出或者被拉扯到的状态
    /// </summary>
    public void StartToNormalFly()
    {
        //回弹状态禁止变化
        if(mStateMachine.currentState is EState_PairRollBack)
        {
            return;
        }
        SwitchState(ePairState.normalfly);
    }
    /// <summary>
    /// switch to rollback
    /// </summary>
    public void TurnToRollBack(bool _isHit)
    {
        // A new parameter is made on each call, and SwitchState hands it to the rollback state. A
        // hit during a sprint gives 1 and any other hit gives 0. A pull without a hit during a
        // sprint is ignored.
        mStateParameter = new StateParameter();
        if(_isHit)
        {
            if(mStateMachine.currentState is EState_PairSprint)
            {
                mStateParameter.mRollBackState = 1;
            }
            else
            {
                mStateParameter.mRollBackState = 0;
            }
        }
        else
        {
            //冲刺状态跳过被拉扯回归
            if(mStateMachine.currentState is EState_PairSprint)
            {
                return;
            }
            mStateParameter.mRollBackState = 0;
            
        }

        SwitchState(ePairState.Rollback);    
    }

    public void StartToAtk()
    {
        // Rollback blocks attacks. Starting from normal flight opens the window that lets a sprint
        // end in a hit jump.
        if(mStateMachine.currentState is EState_PairRollBack)
        {
            return;
        }
        if(mStateMachine.currentState is EState_PairNormalFly)
        {
            mFixShortTime = 0.3F;
        }
        mIsSkinInvalidState = false;
        SwitchState(ePairState.midAtk);
    }
    /// <summary>
    /// 攻击结束
    /// </summary>
    public void EndToAtk()
    {
        if (mStateMachine.currentState is EState_PairRollBack)
        {
            return;
        }
        // From mid-attack, the state becomes a hit jump if the attack began in normal flight or
        // the two control roots are within 150 units. Otherwise the attack is only marked as
        // missed and stays in mid-attack. Shrink jump is left unchanged.
        if(mStateMachine.currentState is EState_PairMidAtk)
        {
            Vector3 pr = mPairMotion.mControl1.mRoot.transform.position;
            Vector3 pw = mPairMotion.mControl2.mRoot.transform.position;
            EState_PairMidAtk state = mStateMachine.currentState as EState_PairMidAtk;
            bool isLong = false;
            //如果是跳起来的点击
            if(state.mLastState is EState_PairNormalFly)
            {
                isLong = true;
            }
            else if(Vector3.Distance(pr, pw) <= 150)
            {
                isLong = true;
            }
            if(isLong)
            {
                //如果距离短
                SwitchState(ePairState.hitJump);
            }
            else
            {
                mIsSkinInvalidState = true;
            }
        }
        else if(mStateMachine.currentState is EState_PairShrinkJump)
        {
            
        }
        else if(mStateMachine.currentState is EState_PairSprint)
        {
            // A sprint that ends while the window is still open becomes a hit jump; otherwise
            // normal flight resumes.
            if(mFixShortTime > 0)
            {
                SwitchState(ePairState.hitJump);
            }
            else
            {
                SwitchState(ePairState.normalfly);
            }
        }
        else
        {
            SwitchState(ePairState.normalfly);
        }
        // The window is closed after every end that is not blocked by rollback, whichever branch
        // ran.
        mFixShortTime = -1;
    }
    #endregion

    #region 上下移动

    public void UpDownFly(float _value)
    {
        mPairMove.SetUDValue(_value);
    }


    public void UpFly()
    {
        mPairMove.UpMove();
    }

    public void DownFly()
    {
        mPairMove.DowmMove();      
    }

    public void BackMid()
    {
        mPairMove.BackMidMove();       
    }

    #endregion

    #region 缩小跳跃

    public void StartShrinkJump()
    {
        SwitchState(ePairState.ShrinkJump);
    }
    #endregion

    #region 死亡
    public void BeDead()
    {
        SwitchState(ePairState.Dead);
    }
    #endregion

    private void SwitchState(ePairState _epairState)
    {
        if (!CheckSwitchAble(_epairState))
        {
            return;
        }
        // Each case constructs a new state, so states carry no data from one entry to the next
        // apart from the fields set here.
        SpriteStateBase stateBase = null;
        switch (_epairState)
        {
            case ePairState.Dead:
                stateBase = new EState_PairDead();
                break;
            case ePairState.normalfly:
                stateBase = new EState_PairNormalFly();
                break;
            case ePairState.Sprint:
                stateBase = new EState_PairSprint();
                break;
            case ePairState.midAtk:
                //攻击需要上一个状态
                EState_PairMidAtk c = new EState_PairMidAtk();
                // This is read before the change, so it is the state being left. EndToAtk uses it
                // to recognise an attack that began in normal flight.
                c.mLastState = mStateMachine.currentState;
                stateBase = c;

                
                break;
            case ePairState.invalidAtk:
                stateBase = new EState_PairInvalidAtk();
                break;
            case ePairState.hitJump:
                stateBase = new EState_PairHitJump();
                break;
            case ePairState.ShrinkJump:
                stateBase = new EState_PairShrinkJump();
                break;
            case ePairState.Rollback:
                EState_PairRollBack t = new EState_PairRollBack();
                //消化掉参数
                t.mStateParameter = mStateParameter;
                // Cleared so that a later rollback requested without TurnToRollBack, for example
                // through ChangeStateEvent, gets null instead of a stale parameter.
                mStateParameter = null;
                stateBase = t;
                break;
            case ePairState.Free:
                EState_PairAutoFly e = new EState_PairAutoFly();
                stateBase = e;
                break;
        }

        bool isSucc = mStateMachine.ChangeState(stateBase);
        //成功改变了状态
        if (isSucc)
        {
            mNowState = _epairState;
        }
    }

    private bool CheckSwitchAble(ePairState _newState)
    {
        return true;
    }

    private void Create()
    {
        SpriteBase spr = mEntity;
        EState_DefultAnimation defult = new EState_DefultAnimation();
        mStateMachine = new EntityStateMachine( spr);
        mStateMachine.SetDefultState(defult);
        // Every change on this machine is rebroadcast, including changes not started by
        // SwitchState.
        mStateMachine.mStateChangeEvent += StateChangeEvent;
    }

    private void StateChangeEvent(SpriteStateBase _nexts, SpriteStateBase _last)
    {
        Event_State_ChangeEvent add = new Event_State_ChangeEvent();
        add.mNextState = _nexts;
        add.mLastState = _last;
        mEntity.BroadCastEvent(add);
    }

    #region 事件

    /// <summary>
    /// Lets other handlers request any ePairState through an entity event, using the same
    /// SwitchState path.
    /// </summary>
    [EventMethod((int)eEventActionId.PairMotion_SwitchState)]
    private void ChangeStateEvent(Event_PairState_SwitchState _add)
    {
        SwitchState(_add.mChangeState);
    }

    /// <summary>
    /// When the mid-attack finishes, a missed attack falls back to normal flight and any other
    /// attack proceeds to sprint.
    /// </summary>
    [EventMethod((int)eEventActionId.PairMotion_MidAtkEnd)]
    private void MidAtkEndEvent(Event_PairState_midAtkEnd _add)
    {
        if(mIsSkinInvalidState)
        {
            SwitchState(ePairState.normalfly);
        }
        else
        {
            SwitchState(ePairState.Sprint);
        }
        
    }


    #endregion

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        Create();
        // Registers this handler so the EventMethod handlers below receive entity events.
        _root.AddEventListener(this);
    }

    public override void Destory()
    {
        base.Destory();
    }

    public override void Update()
    {
        mStateMachine.Update();
        // The timer counts down only while positive, so -1 means closed. At 1/60 s per frame, 0.3
        // lasts about 18 frames.
        if(mFixShortTime > 0)
        {
            mFixShortTime -= TimeMgr.deltaTime;
        }
    }
}
