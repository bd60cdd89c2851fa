/*
 * Enemy unit sprite, plus the shooting settings each unit carries. SpriteUnit owns a state machine
 * and, when the model has an Animation, a legacy animator. Optional movement comes from a single
 * EH_2DMoveBase, driven by a fixed-frame callback rather than Update. Injuries count down hit
 * points, and reaching zero or calling LifeEnd switches the state machine to Die and broadcasts
 * the death both on the sprite and globally. Boss setup adds red-flash components to the unit's
 * meshes, and StartRedFlash plays them all.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data for one unit's shot: bullet data, timing values, a y position and whether the shot
/// follows the player.
/// </summary>
public class SpriteShootData
{
    public SBS_BulletData mBulletData;
    public float mWaitTime;
    public float mPosY;
    public float mDlayShowTime;
    public bool mIsFollowPlayer;
    public SpriteShootData()
    {
    }
}
public class SpriteUnit : SpriteBase
{
    public int mMaxHp = 1;
    public int mHP = 1;
    public bool mIsFirstShow;
    public bool mIsDead;
    public bool mIsEndMove;
    public eUnitDieType mDieType;

    public SectionUnitTray mSectionUnitTray;
    public SpriteStampBase mSpriteStamp;
    public EH_UnitStateMachine mStateMachine;
    public EH_LegacyAnimator mAnimator;
    public EH_2DMoveBase mMoveBase;
    public bool mTriggerActive;
    public SBS_Shooter mShooterData;
    public SpriteShootData mSpriteShootData;
    public Vector3 mDeadDirection;
    public bool mIsBoss;
    public Stamp_BulletDataAll mBossBulletData;
    protected List<RedFlashReplace> mRedFlash;
    public SpriteUnit(eSpriteType _type) : base(_type)
    {
    }

    /// <summary>
    /// Resets current and maximum HP together.
    /// </summary>
    public void SetHp(int _hp)
    {
        mHP = _hp;
        mMaxHp = _hp;
    }
    /// <summary>
    /// Hides the root without destroying it.
    /// </summary>
    public void SetInvalid()
    {
        mRoot.gameObject.SetActive(false);
    }
    /// <summary>
    /// Adds a RedFlashReplace to the GameObject of each skinned and plain mesh renderer under the
    /// root. Each call builds a new list and adds new components.
    /// </summary>
    public void SetBossData()
    {
        mIsBoss = true;
        mRedFlash = new List<RedFlashReplace>();
        List<SkinnedMeshRenderer> mslist = mRoot.FindScriptsInChild<SkinnedMeshRenderer>();
        for (int i = 0; i < mslist.Count; i++)
        {
            RedFlashReplace mshader = mslist[i].gameObject.AddComponent<RedFlashReplace>();
            mRedFlash.Add(mshader);
        }
        List<MeshRenderer> mrlist = mRoot.FindScriptsInChild<MeshRenderer>();
        for (int i = 0; i < mrlist.Count; i++)
        {
            RedFlashReplace mshader = mrlist[i].gameObject.AddComponent<RedFlashReplace>();
            mRedFlash.Add(mshader);
        }
    }
    public void StartRedFlash()
    {
        if (mRedFlash != null)
        {
            for (int i = 0; i < mRedFlash.Count; i++)
            {
                mRedFlash[i].StartToPlay();
            }
        }
    }
    /// <summary>
    /// Dead units keep their Die state; living ones return to Idle.
    /// </summary>
    public void OutScreenLine()
    {
        if (!mIsDead)
        {
            mStateMachine.ChangeState(eCommonState.Idle);
        }
    }
    public void BossAtk()
    {
        mStateMachine.ChangeState(eCommonState.Atk);
    }
    /// <summary>
    /// Marks the trigger active, announces the sparkle to listeners, then switches to attack.
    /// </summary>
    public void TriggerEnd()
    {
        TriggerActive();
        Event_Sprite_TriggerSparkle mess = new Event_Sprite_TriggerSparkle();
        BroadCastEvent(mess);
        mStateMachine.ChangeState(eCommonState.Atk);
    }
    public void TriggerActive()
    {
        mTriggerActive = true;
    }
    public void HitTriggerSparkle(SpritePlayer _player) 
    {
        Event_Sprite_HitTriggerSparkle mess = new Event_Sprite_HitTriggerSparkle();
        mess.mHitPlayer = _player;
        BroadCastEvent(mess);
    }
    /// <summary>
    /// Only the first handler is kept and later calls are ignored. Its Update runs from FiexUpdate,
    /// which is registered with TimeInterface's fixed-frame callbacks.
    /// </summary>
    public void AddMoveHandler(EH_2DMoveBase _moveBase)
    {
        if (mMoveBase == null)
        {
            mMoveBase = _moveBase;
            AddSpriteHandler(mMoveBase, false);
            TimeInterface.AddFiexFrame(FiexUpdate);
        }
    }
    /// <summary>
    /// Kills the unit whatever its HP. The death event goes to this sprite's listeners and also
    /// through EventInterface.
    /// </summary>
    public void LifeEnd(eUnitDieType _dieType)
    {
        mDieType = _dieType;
        mStateMachine.ChangeState(eCommonState.Die);
        Event_State_UnitDead mess = new Event_State_UnitDead();
        mess.mDeadSpr = this;
        mess.mDieType = mDieType;
        BroadCastEvent(mess);
        EventInterface.BroadCastEvent(mess);
    }
    /// <summary>
    /// Each call removes one HP. With mHP 3, the first two calls send an injury event to this
    /// sprite only, and the third sends the death events.
    /// </summary>
    public void LifeInjured(eUnitDieType _dieType)
    {
        mDieType = _dieType;
        mHP--;
        if (mHP <= 0)
        {
            mStateMachine.ChangeState(eCommonState.Die);
            Event_State_UnitDead mess = new Event_State_UnitDead();
            mess.mDeadSpr = this;
            mess.mDieType = mDieType;
            BroadCastEvent(mess);
            EventInterface.BroadCastEvent(mess);
        }
        else
        {
            Event_State_UnitInjured mess = new Event_State_UnitInjured();
            mess.mInjureSpr = this;
            BroadCastEvent(mess);
        }
    }
    /// <summary>
    /// Once mIsEndMove is set, which Destory does, the tick is flagged as ended and the move
    /// handler is no longer updated from here.
    /// </summary>
    public void FiexUpdate(TimeTick _tt)
    {
        if (mIsEndMove)
        {
            _tt.mEnd = true;
            return;
        }
        if (mMoveBase != null)
        {
            mMoveBase.Update();
        }
    }
    void CreateHandler()
    {
        mStateMachine = new EH_UnitStateMachine();
        AddSpriteHandler(mStateMachine, true);

        // An animator handler is added only when the model has an Animation component.
        Animation anim = mRoot.FindScriptInChild<Animation>();
        if (anim != null)
        {
            mAnimator = new EH_LegacyAnimator();
            AddSpriteHandler(mAnimator, true);
        }
    }
    void ChangeState()
    {

    }
    public override void Create(GameObject _root)
    {
        base.Create(_root);
        CreateHandler();
        ChangeState();
        mDieType = eUnitDieType.None; 
    }
    /// <summary>
    /// Setting mIsEndMove lets the next fixed-frame callback end its tick. The handler and data
    /// references are then dropped.
    /// </summary>
    public override void Destory()
    {
        base.Destory();
        mIsEndMove = true;
        mIsDead = true;
        this.mSectionUnitTray = null;
        this.mSpriteStamp = null;
        this.mStateMachine = null;
        this.mAnimator = null;
        this.mMoveBase = null;
        this.mShooterData = null;

        if(mRedFlash != null)
        {
            mRedFlash = null;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
