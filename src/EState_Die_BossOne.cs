/*
 * Runs a boss's death. Create marks the unit dead, turns off every trigger collider under its root
 * and halts its boss movement. Enter plays the death animation, moves the boss back to the
 * standard line and along Y, and broadcasts the boss death with state 0. It also starts mTimeTick,
 * which fires a hit effect and boom sound every 0.2 seconds while Update ticks it. When a
 * motion-end event arrives, MoveEnd hides the root, plays the vanish effect, stops the timer and
 * broadcasts state 1.
 */
using System;
using System.Collections.Generic;

public class EState_Die_BossOne : SpriteStateBase
{
    public SpriteUnit mSpriteUnit;
    protected EH_2DBossMove mBossMove;
    private EffectFactory mEftFactory;
    /// <summary>
    /// Drives the repeating explosions: built in Create, started in Enter, stopped in MoveEnd and
    /// destroyed in Exit.
    /// </summary>
    protected TimeTick mTimeTick;
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mSpriteUnit.mIsDead = true;
        FalseAllCollider();
        mBossMove = mSpriteUnit.GetEntityHandler<EH_2DBossMove>();
        if (mBossMove != null)
        {
            mBossMove.StopMisstion();
        }
        MHGlobalData _data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = _data.mEftFactory;
        mTimeTick = new TimeTick();
    }
    protected void PlayOneShootEffect()
    {
        UnityEngine.Vector3 _vec = new UnityEngine.Vector3();
        // Integer Random.Range excludes its upper bound, so each offset is a whole number from
        // -100 to 99 around the root position.
        _vec.x = UnityEngine.Random.Range(-100, 100);
        _vec.y = UnityEngine.Random.Range(-100, 100);
        mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position + _vec, eEffectType.Unit_Hit);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>()
            .PlayAudio(eSoundPlay.g_bossboom, false);
    }
    /// <summary>
    /// Matches the callback signature TimeTick.Init takes; the tick argument is ignored.
    /// </summary>
    protected void PlayOneShoot(TimeTick _tt)
    {
        PlayOneShootEffect();
    }
    protected void FalseAllCollider()
    {
        List<TriggerColliderStamp> _lists = ToolsEx.FindScriptInChilds<TriggerColliderStamp>(mSpriteUnit.mRoot);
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
        mSpriteUnit.mIsDead = true;
        mSpriteUnit.AddEventListener(this);
        mSpriteUnit.mAnimator.SetUpEventListen();
        mSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
        mBossMove.XReturnMoveStandardLine();
        mBossMove.YMoveToPosByTime(0f, 5f, EaseType.linear);
        EventInterface.BroadCastEvent(new Event_Game_BossDie
        {
            mState = 0,
        });
        mTimeTick.Init(0.2f, PlayOneShoot, -1);
        mTimeTick.Start();
    }

    [EventMethod(0)]
    protected void MoveEnd(Event_Entity_MotionMoveEnd _event)
    {
        mSpriteUnit.mRoot.gameObject.SetActive(false);
        mSpriteUnit.mIsEndMove = true;
        mEftFactory.PlayEffectByConfig(mSpriteUnit.mSpriteStamp, mSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish, true);
        mTimeTick.Stop();
        EventInterface.BroadCastEvent(new Event_Game_BossDie
        {
            mState = 1,
        });
    }
    [EventMethod(0)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
    }
    public override void Exit()
    {
        mTimeTick.Destory();
        mTimeTick = null;
    }
    public override void Update()
    {
        mTimeTick.Update();
    }
}
