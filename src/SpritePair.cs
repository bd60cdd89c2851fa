/*
 * Drives two SpritePlayer objects as one pair. Create builds the move, motion, state-machine and
 * effect handlers, the pair data and two countdown timers, and hooks FiexUpdate into the
 * fixed-frame timer. SetPlayer must follow Create, because it wires both players into those
 * handlers and points their collision and trigger callbacks back at this pair, which forwards them
 * to the MHColliderValue module. BeginSlowDown, BeInjure and StuckToDead switch animations and
 * state-machine states, count life down, and start blocking, invincibility or death. Update ticks
 * both players and the pair data, while the block and invincibility timers advance only in
 * FiexUpdate.
 */
using UnityEngine;


public class SpritePair : SpriteBase
{

    /// <summary>
    /// Fetched in Create; collision and trigger callbacks are passed straight to it.
    /// </summary>
    protected MHColliderValue mColliderValue;

    public PairData mPairData;
    public SpritePlayer mManPlayer;
    public SpritePlayer mWomanPlayer;


    public EH_PairMove mPairMove;
    //动作轨迹：分为一次音符的触发和跳动；
    public EH_PairMotion mPairMotion;
    //状态机
    public EH_PiarStateMachine mStateMachine;

    public EH_PairEffect mPairEffect;


    //碰撞计数
    protected TimeTick mColliderCount;

    //受伤计数
    protected bool mIsinvincible;
    /// <summary>
    /// Counts down the three-second invincibility started by StartInvincible; InvincibleEnd clears
    /// mIsinvincible when it expires.
    /// </summary>
    protected TimeTick minvincibleCount;


    /// <summary>
    /// While this is true, collisions and triggers reaching this pair are ignored.
    /// </summary>
    public bool mIsDead;

    public bool mIsSpeedUp;

    public SpritePair(eSpriteType _type) : base(_type)
    {
    }

    public bool Invincible
    {
        get { return mIsinvincible; }
    }

    public void ResetData()
    {
        mIsDead = false;
        mPairData.Reset();
    }

    /// <summary>
    /// 将要被废弃的 介绍自由飞翔
    /// </summary>
    public void EndFreeFly()
    {
        mPairMotion.ChangeState(ePairMoveType.EndIdle);
    }


    /// <summary>
    /// Midpoint of the two player roots: for example, players at x=2 and x=6 give x=4.
    /// </summary>
    public Vector3 GetPlayerShowPos()
    {
        Vector3 manpos = mManPlayer.mRoot.transform.position;
        Vector3 womanpos = mWomanPlayer.mRoot.transform.position;
        Vector3 newpos = (manpos + womanpos) * 0.5f;

        return newpos;
    }

    /// <summary>
    /// Requires Create to have run, because it uses mRoot and the handlers created there.
    /// </summary>
    public void SetPlayer(SpritePlayer _man, SpritePlayer _woman)
    {
        mManPlayer = _man;
        mWomanPlayer = _woman;
        Transform dir = ToolsEx.FindScriptInChild<Transform>(mRoot, "RotateDir");


        mPairMotion.Init(mManPlayer, mWomanPlayer);

        mManPlayer.mSpriteColliderEvent.mCollisionCallBack = SpriteCollisionEvent;
        mManPlayer.mSpriteColliderEvent.mTriggerCallBack = SpriteTriggerEvent;

        mWomanPlayer.mSpriteColliderEvent.mCollisionCallBack = SpriteCollisionEvent;
        mWomanPlayer.mSpriteColliderEvent.mTriggerCallBack = SpriteTriggerEvent;

        mPairEffect.Init();

        mPairMove.mManRoot = mManPlayer.mRoot;
        mPairMove.mWomanRoot = mWomanPlayer.mRoot;
    }

    /// <summary>
    /// Timer callback; the TimeTick argument is not used.
    /// </summary>
    protected void InvincibleEnd(TimeTick _tt)
    {
        mManPlayer.EndInvincibleShow();
        mWomanPlayer.EndInvincibleShow();
        mIsinvincible = false;
    }

    public void SetColliderEnable(bool _invincible)
    {
        mManPlayer.SetColliderEnable(_invincible);
        mWomanPlayer.SetColliderEnable(_invincible);
    }

    public void StartToMove()
    {
        mStateMachine.StartToNormalFly();
        mPairMove.StartToFreeMove();
    }

    /// <summary>
    /// Registered through TimeInterface.AddFiexFrame in Create, so movement, motion and both
    /// countdowns advance at the fixed-frame rate rather than in Update.
    /// </summary>
    public void FiexUpdate(TimeTick _tt)
    {
        mPairMove.Update();
        mPairMotion.Update();
        if (mColliderCount != null)
        {           
            mColliderCount.Update();
        }
        if(minvincibleCount != null)
        {
            minvincibleCount.Update();
        }
    }

    public void BeginSlowDown(SpritePlayer _self , float _Blocktime, bool _isTerrain)
    {
        // A running block timer with more time left than the new block is kept. For example, with
        // 1.5 s left a 1.0 s block returns here, while a 2.0 s block restarts the timer at 2.0 s.
        if (!mColliderCount.mEnd && mColliderCount.leftTime > _Blocktime)
        {
            return;
        }
        // The block animation starts only during normal flight, and only for a player not already
        // marked blocked.
        if (_self != null && mStateMachine.currentState is EState_PairNormalFly && !_self.mIsBlock)
        {
            _self.mIsBlock = true;
            _self.mAnimator.PlayAnimation(eAnimationState.block);
        }
        // Terrain hits set the movement block flag, which ColliderEnd clears; other hits use the
        // effect block instead.
        if (_isTerrain==true)
        {
            mPairMove.SetIsBlock(true);
        }
        else
        {
            mPairMove.SetEffectBlock();
        }
        mColliderCount.Init(_Blocktime, ColliderEnd);
        mColliderCount.Start();
    }

    /// <summary>
    /// Passing null to OnDead plays the death effect at both players.
    /// </summary>
    public void StuckToDead()
    {
        mPairData.mLeftLife = 0;
        OnDead(null);
    }

    public void PlayCollisionSmoke(SpritePlayer _self , Vector2 _pos)
    {
        if(_self.CanUseSmokeEffect())
        {
            mPairEffect.PlayCrashSmoke(_pos);
        }
    }

    public void BeInjure(SpritePlayer _onePlayer)
    {

        // Listeners may set mHasShield on this event; a shield absorbs the hit and only grants
        // invincibility, costing no life.
        Event_Skill_Shield checkevent = new Event_Skill_Shield();
        EventInterface.BroadCastEvent(checkevent);
        if (checkevent.mHasShield)
        {
            StartInvincible();
        }
        else
        {
            MHGlobalData data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            // The manual invincibility flag skips the life loss, but the death check and the
            // rollback below still run.
            if (!data.mManualData.mIsInvincible)
            {
                mPairData.HpChange(-1);
            }
            if (mPairData.mLeftLife <= 0)
            {
                OnDead(_onePlayer);
            }
            else
            {
                // Surviving a hit rolls the pair back and starts three seconds of invincibility.
                mStateMachine.TurnToRollBack(true);

                StartInvincible();
            }
        }
    }

    protected void StartInvincible()
    {
        mIsinvincible = true;
        minvincibleCount.Init(3.0f, InvincibleEnd);
        minvincibleCount.Start();
        mManPlayer.StartInvincibleShow();
        mWomanPlayer.StartInvincibleShow();
    }


    /// <summary>
    /// _onePlayer chooses where the death effect plays: null means at both players, otherwise only
    /// at the given one. The DeadFront event is broadcast after the state machine enters death.
    /// </summary>
    void OnDead(SpritePlayer _onePlayer)
    {
        if (_onePlayer == null)
        {
            mPairEffect.PlayOneRoleDead(mManPlayer.mRoot.transform.position);
            mPairEffect.PlayOneRoleDead(mWomanPlayer.mRoot.transform.position);
        }
        else
        {
            mPairEffect.PlayOneRoleDead(_onePlayer.mRoot.transform.position);
        }
        mStateMachine.BeDead();

        Event_PairState_DeadFront sendevent = new Event_PairState_DeadFront();

        EventInterface.BroadCastEvent(sendevent);
    }

    /// <summary>
    /// The state machine is the only handler added with its update flag set, and it receives the
    /// motion and move handlers so it can command them.
    /// </summary>
    void CreateHandler()
    {
        mPairMove = new EH_PairMove();
        AddSpriteHandler(mPairMove);

        mPairMotion = new EH_PairMotion();
        AddSpriteHandler(mPairMotion);

        mStateMachine = new EH_PiarStateMachine();
        AddSpriteHandler(mStateMachine, true);
        mStateMachine.Init(mPairMotion, mPairMove);
        mPairEffect = new EH_PairEffect();
        AddSpriteHandler(mPairEffect);
    }

    public void SpriteCollisionEvent(Collision2D other, SpritePlayer _self)
    {
        if (mIsDead == false)
        {
            mColliderValue.PairCollisionHandle(other, _self, this);
        }
    }

    public void SpriteTriggerEvent(Collider2D other, SpritePlayer _self)
    {
        if (mIsDead == false)
        {
            // Each missing link in the stamp chain logs an error and drops the trigger, so such an
            // object never reaches the collider module.
            TriggerColliderStamp stamp = other.gameObject.GetComponent<TriggerColliderStamp>();
            if (stamp == null)
            {
                Debug.LogError("名字：" + other.name + " TriggerColliderStamp 为 null!");
                return;
            }
            SpriteStampBase baseStamp = stamp.mSpriteStampBase;
            if (baseStamp == null)
            {
                Debug.LogError("名字：" + stamp.name + " SpriteStampBase 引用 为 null!");
                return;
            }
            if (baseStamp.mOwner == null)
            {
                Debug.LogError("名字：" + baseStamp.name + " owner 为 null!");
                return;
            }
            // Triggers from stamps whose owner is already dead are ignored.
            if (!baseStamp.mOwner.mIsDead)
            {
                mColliderValue.PairTriggerHandle(other, stamp, _self, this);
            }
        }
    }

    /// <summary>
    /// Runs when the block timer expires. Players still marked blocked return to the normal-fly
    /// animation only in normal flight, but the movement block is cleared in every state.
    /// </summary>
    protected void ColliderEnd(TimeTick _tt)
    {
        if ((mStateMachine.currentState is EState_PairNormalFly))
        {
            if (mManPlayer.mIsBlock)
            {
                mManPlayer.mAnimator.PlayAnimation(eAnimationState.normalfly);
            }
            if (mWomanPlayer.mIsBlock)
            {
                mWomanPlayer.mAnimator.PlayAnimation(eAnimationState.normalfly);
            }
        }
        mPairMove.SetIsBlock(false);
    }

    /// <summary>
    /// Order matters here: the handlers must exist before SetPlayer is called, and the timers must
    /// exist before FiexUpdate first runs.
    /// </summary>
    public override void Create(GameObject _root)
    {
        base.Create(_root);
        CreateHandler();
        mPairData = new PairData();
        mColliderCount = new TimeTick();
        minvincibleCount = new TimeTick();
        TimeInterface.AddFiexFrame(this.FiexUpdate);
        mColliderValue = ToolInterface.GetMoudleHandler<MHColliderValue>();
    }
    public override void Destory()
    {
        base.Destory();
    }

    #region 侦听器
    [EventMethod()]
    protected void MoveEnd(Event_Entity_MotionMoveEnd _move)
    {

    }
    //===============================
    public override void Update()
    {
        // Both players must have been set through SetPlayer before the first Update.
        base.Update();
        mManPlayer.Update();
        mWomanPlayer.Update();
        mPairData.Update();
    }
    #endregion
}
