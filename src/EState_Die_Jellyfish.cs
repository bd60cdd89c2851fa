/*
 * Handles a jellyfish enemy's death. Create marks it dead, turns off its trigger colliders, halts
 * its movement and caches the effect factory, enemy stamp, map unit factory and main player. Enter
 * knocks the body back along mDeadDirection, plays the death animation and runs DeadEffect, whose
 * reaction on the player depends on the jellyfish subtype. The body is hidden, with a vanish
 * effect and sound, by MoveEnd when a motion-end event arrives or by AnimationEvent when the dead
 * animation sends an event.
 */
using System.Collections.Generic;

public class EState_Die_Jellyfish : SpriteStateBase
{
    private EffectFactory mEftFactory;
    public SpriteUnit mSelfSpriteUnit;
    protected SStamp_Enemy mEnemyStamp;
    protected MapToUnitFactory mFactory;
    /// <summary>
    /// The main player, used as the other end of the effect midpoint and as the target of the
    /// subtype reactions.
    /// </summary>
    protected SpritePair mPairSprite;
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mSelfSpriteUnit.mIsDead = true;
        FalseAllCollider();
        if (mSelfSpriteUnit.mMoveBase != null)
        {
            mSelfSpriteUnit.mMoveBase.StopMisstion();
        }
        MHGlobalData _data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = _data.mEftFactory;
        mEnemyStamp = mSelfSpriteUnit.mSpriteStamp as SStamp_Enemy;
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;

        MHUnit _unit = ToolInterface.GetMoudleHandler<MHUnit>();
        mPairSprite = _unit.mainPlayer;
    }
    protected void DeadEffect()
    {
        // Only deaths of type Sprite apply a subtype reaction; other die types just play the death
        // visuals.
        if (mSelfSpriteUnit.mDieType == eUnitDieType.Sprite)
        {

            // Effects appear halfway between the jellyfish and the player, e.g. jellyfish at (200,
            // 40) and player at (0, 0) give (100, 20).
            UnityEngine.Vector3 _vec = (mSelfSpriteUnit.mRoot.transform.position + mPairSprite.mRoot.transform.position) * 0.5f;
            switch (mEnemyStamp.mSubType)
            {
                case EnemySubType.JellyfishNormal:
                    {
                        // A normal jellyfish only rolls the player back while the player is in the
                        // sprint state; otherwise nothing happens.
                        if (mPairSprite.mStateMachine.currentState is EState_PairSprint)
                        {
                            mPairSprite.mStateMachine.TurnToRollBack(true);
                            mEftFactory.PlayEffectByConfig(mEnemyStamp, _vec, eEffectType.Unit_BackUp1);
                        }
                        break;
                    }
                case EnemySubType.JellyfishSlowDown:
                    {
                        mPairSprite.BeginSlowDown(null, 2.5f, false);
                        mEftFactory.PlayEffectByConfig(mEnemyStamp, _vec, eEffectType.Unit_BackUp1);
                        break;
                    }
                case EnemySubType.JellyfishBoom:
                    {
                        SBS_Shooter _shoot = mEnemyStamp.mShooter;
                        // Assigning the Vector3 position to a Vector2 drops z; the sub objects
                        // spawn 50 units to the right of the jellyfish with the shooter's attack
                        // data.
                        UnityEngine.Vector2 _dir = mSelfSpriteUnit.mRoot.transform.position;
                        _dir.x += 50;
                        mFactory.CreateSubObjects(_dir, _shoot.mShootAtk, mSelfSpriteUnit);
                        break;
                    }
            }
        }
    }
    protected void FalseAllCollider()
    {
        List<TriggerColliderStamp> _lists = ToolsEx.FindScriptInChilds<TriggerColliderStamp>(mSelfSpriteUnit.mRoot);
        for (int i = 0; i < _lists.Count; i++)
        {
            _lists[i].gameObject.SetActive(false);
        }
    }
    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mSelfSpriteUnit.mIsDead = true;
        if (mSelfSpriteUnit.mMoveBase != null)
        {
            mSelfSpriteUnit.mMoveBase.StartHitFly(mSelfSpriteUnit.mDeadDirection, 500f, 0.35f);
        }
        // Registering here lets the EventMethod handlers below receive this unit's motion-end and
        // animation events.
        mSelfSpriteUnit.AddEventListener(this);
        mSelfSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
        DeadEffect();

    }

    [EventMethod(0)]
    protected void MoveEnd(Event_Entity_MotionMoveEnd _event)
    {
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>()
            .PlayAudio(eSoundPlay.g_enemydispear, false);
        mSelfSpriteUnit.mRoot.gameObject.SetActive(false);
        mSelfSpriteUnit.mIsEndMove = true;
        mEftFactory.PlayEffectByConfig(mSelfSpriteUnit.mSpriteStamp, mSelfSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish);
    }
    [EventMethod(0)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        // Events from animations other than dead are ignored.
        if (_event.mState == eAnimationState.dead)
        {
            mSelfSpriteUnit.mRoot.gameObject.SetActive(false);
            mSelfSpriteUnit.mIsEndMove = true;
            mEftFactory.PlayEffectByConfig(mSelfSpriteUnit.mSpriteStamp, mSelfSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>()
                .PlayAudio(eSoundPlay.g_enemydispear, false);
        }
    }
    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
