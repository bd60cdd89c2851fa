/*
 * Decides what happens when one player sprite of a SpritePair touches a level object, for physics
 * collisions and for trigger overlaps. PairCollisionHandle handles Collision2D contacts, and
 * PairTriggerHandle sends each trigger overlap to a TriggerHandle_ method chosen by the object's
 * editor type. The result depends on the pair's current state (mid attack or sprint) and on the
 * object's destroy type. The object's unit may be injured or killed, and the pair may shrink-jump,
 * be injured or be slowed, with effects, sounds and score events to match. The mid-attack checks
 * compare the direction to the object with the vertical axis of the controller that follows the
 * player, and a full hit also tests whether the object lies between both controllers.
 */
using UnityEngine;

public class MHColliderValue : ModuleHandlerBase
{
    /// <summary>
    /// A full mid-attack hit needs the object's distances to the two controller sprites to differ
    /// by less than this.
    /// </summary>
    public const float mCompeleteHitFixY = 25;
    /// <summary>
    /// When mControl1.mMoveRange is below this, the complete-hit checks stop at a partial result
    /// (1) and never report a full hit (2).
    /// </summary>
    public const float mInvalidRange = 50;
    /// <summary>
    /// The stamp comes from a TriggerColliderStamp on the other object if it has one, and otherwise
    /// from a SpriteStampBase on the object itself. In mid attack or sprint, an object of a fitting
    /// destroy type is hurt or killed and tSkipCheck is set. When tSkipCheck stays false the
    /// contact is a plain bump: smoke at the first contact point, then injury for enemies or a
    /// possible slowdown for anything else.
    /// </summary>
    public void PairCollisionHandle(Collision2D other, SpritePlayer _self, SpritePair _pair)
    {
        SpriteStampBase tStampBase = null;
        TriggerColliderStamp tTriggerStamp = other.gameObject.GetComponent<TriggerColliderStamp>();
        if (tTriggerStamp != null)
        {
            tStampBase = tTriggerStamp.mSpriteStampBase;
        }
        else
        {
            tStampBase = other.gameObject.GetComponent<SpriteStampBase>();
        }
        if (tStampBase != null && tStampBase.mOwner.mIsDead)
        {
            //如果你的逻辑物件死亡了，就可以不用处理了。
            return;
        }
        //保存是否跳过Check
        bool tSkipCheck = false;
        // The mid-attack checks fill mDirection with the normalized direction from the player to
        // the hit, and UnitDead then uses it as the unit's death direction.
        ColliderParameter mColliderParameter = new ColliderParameter();
        if (_pair.mStateMachine.currentState is EState_PairMidAtk)
        {
            if (tStampBase != null)
            {
                // Touch and Both objects die from a half mid attack, which only needs a contact
                // within 75 of the controller's vertical direction.
                if (tStampBase.mDestoryType == eDestroyType.Both || tStampBase.mDestoryType == eDestroyType.Touch)
                {
                    if (CheckHitMidAtkHalf(other, _self, _pair, mColliderParameter))
                    {
                        SpriteUnit tmpUnit = tStampBase.mOwner;
                        if (tmpUnit == null)
                        {
                            Debug.LogError("逻辑物件SpriteUnit找不到 -- PairCollisionHandle");
                            return;
                        }
                        // Kill, sparkle and score event all happen before StartShrinkJump, and
                        // tSkipCheck then keeps the bump handling below from also running.
                        UnitDead(tStampBase, mColliderParameter.mDirection, eUnitDieType.HalfMidatk);
                        tStampBase.mOwner.HitTriggerSparkle(_self);
                        GetObstacleScoreCheck(tStampBase);
                        _pair.mStateMachine.StartShrinkJump();
                        tSkipCheck = true;
                    }
                }
                else if (tStampBase.mDestoryType == eDestroyType.MidAtk)
                {
                    // The result is 0 when no contact lies inside the attack cone, 1 for a partial
                    // hit and 2 for a full hit between both controllers.
                    int tmpHitCompeleteResult = CheckHitMidAtkCompelete(other, _self, _pair, mColliderParameter);
                    switch (tmpHitCompeleteResult)
                    {
                        //攻击错误，播放攻击错误的特效
                        case 0:
                            // On a wrong hit the wider 120 cone still decides whether the pair
                            // bounces back. The failure sound plays either way, and tSkipCheck
                            // stays false, so the contact also goes through the bump handling
                            // below.
                            if (CheckFalseHitMidAtkHalf(other, _self, _pair, mColliderParameter))
                            {
                                _pair.mStateMachine.StartShrinkJump();
                            }
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_clampfail);
                            break;
                        case 1:
                            SpriteUnit tmpUnitErrorStar = tStampBase.mOwner;
                            if (tmpUnitErrorStar == null)
                            {
                                Debug.LogError("逻辑物件SpriteUnit找不到 -- PairCollisionHandle");
                                return;
                            }
                            // A partial hit on a MidAtk-only object leaves it alive, but the pair
                            // still bounces and skips the bump handling.
                            _pair.mStateMachine.StartShrinkJump();
                            tSkipCheck = true;
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_clampfail);
                            break;
                        //攻击正确
                        case 2:
                            SpriteUnit tmpUnitGood = tStampBase.mOwner;
                            if (tmpUnitGood == null)
                            {
                                Debug.LogError("逻辑物件SpriteUnit找不到 -- PairCollisionHandle");
                                return;
                            }
                            // Only a full hit (2) kills a MidAtk-only object.
                            UnitDead(tStampBase, mColliderParameter.mDirection, eUnitDieType.AllMidAtk);
                            GetObstacleScoreCheck(tStampBase);
                            tStampBase.mOwner.HitTriggerSparkle(_self);
                            _pair.mStateMachine.StartShrinkJump();
                            tSkipCheck = true;
                            break;
                    }
                }
            }
            else if (tTriggerStamp != null)
            {
                tStampBase = tTriggerStamp.mSpriteStampBase;
                // Reached when the object has a trigger stamp but no stamp base was resolved.
                // Nothing is injured; the wide false-hit cone only decides whether the pair
                // bounces.
                if (CheckFalseHitMidAtkHalf(other, _self, _pair, mColliderParameter))
                {
                    _pair.mStateMachine.StartShrinkJump();
                }
            }
        }
        else if (_pair.mStateMachine.currentState is EState_PairSprint)
        {
            if (tStampBase != null)
            {
                // In sprint, Touch, Both and Sprint objects are all knocked out. MidAtk-only
                // objects fall through to the bump handling.
                if (tStampBase.mDestoryType == eDestroyType.Both || tStampBase.mDestoryType == eDestroyType.Touch || tStampBase.mDestoryType == eDestroyType.Sprint)
                {
                    tSkipCheck = true;
                    PlayerSprintOutCollider(tStampBase, other, _self, _pair);
                    GetObstacleScoreCheck(tStampBase);
                    tStampBase.mOwner.HitTriggerSparkle(_self);
                }
            }
        }
        if (!tSkipCheck)
        {
            //speed down
            ContactPoint2D tmpCollisionPoint = other.contacts[0];
            // Both the smoke here and the injury effect below use the first contact point.
            _pair.PlayCollisionSmoke(_self, tmpCollisionPoint.point);
            // Enemies hurt the pair unless it is invincible. Every other object, including one
            // with no stamp at all, is only checked for slowdown.
            if (tStampBase != null && tStampBase.mBaseType == eEditorSpriteType.Enemy)
            {
                //Touch injured
                if (!_pair.Invincible)
                {
                    _pair.BeInjure(_self);
                    ContactPoint2D tmpPoint = other.contacts[0];
                    _pair.mPairEffect.PlayInjure(tmpPoint.point, null);
                }
            }
            else
            {
                //check light slow down
                CheckCollisionShouldSlow(other, _pair, _self);
            }
        }
    }
    /// <summary>
    /// Crystals must have the Touch destroy type. Such a crystal dies at once with its collider
    /// disabled, a normal-score event is broadcast and the crystal sound plays. Any other destroy
    /// type is only logged.
    /// </summary>
    public void TriggerHandle_RewardCrystal(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        if (_Stampbase.mDestoryType == eDestroyType.Touch)
        {
            //触碰直接死亡
            SpriteUnit tmpUnit = _Stampbase.mOwner;
            if (tmpUnit == null)
            {
                Debug.LogError("逻辑物件SpriteUnit找不到 -- PairTriggerHandle");
                return;
            }
            // No check fills mDirection here, so the crystal's death direction is whatever a new
            // ColliderParameter holds.
            ColliderParameter mColliderParameter = new ColliderParameter();
            UnitDead(other, tmpUnit, mColliderParameter.mDirection, eUnitDieType.Touch);
            GetScoreToGeneralEvent(_Stampbase);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.c_getcrystal);
        }
        else
        {
            Debug.LogError("碰撞：奖励物体的碰撞类型错误！：" + _Stampbase.name + " type:" + _Stampbase.mDestoryType);
        }
    }
    /// <summary>
    /// Harm parts injure the pair, and other parts are taken when the destroy type fits the pair's
    /// state. In every case that gets past the active check, the player's collider other ends up
    /// disabled.
    /// </summary>
    public void TriggerHandle_RewardSpecial(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        // The stamp object is switched off below once the reward is taken, so later overlaps
        // return here without disabling other.
        if (!_Colliderstamp.gameObject.activeInHierarchy)
        {
            return;
        }
        // The hurt sound is skipped while the pair is invincible, and PlayerBeHit checks
        // invincibility again on its own.
        if (_Colliderstamp.mTriggerOrHarmType == eTriggerOrHarmType.Harm)
        {
            if (!_pair.Invincible)
            {
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurttrap);
            }
            PlayerBeHit(other, _Stampbase, _self, _pair);
        }
        else
        {
            // Sprint rewards are taken only while the pair is sprinting. Touch and Both rewards
            // are taken on any contact.
            bool tmpCheck = false;
            if (_Stampbase.mDestoryType == eDestroyType.Sprint)
            {
                if (_pair.mStateMachine.currentState is EState_PairSprint)
                {
                    tmpCheck = true;
                }
            }
            else if (_Stampbase.mDestoryType == eDestroyType.Touch || _Stampbase.mDestoryType == eDestroyType.Both)
            {
                tmpCheck = true;
            }
            if (tmpCheck)
            {
                // The owner gets TriggerEnd, then the stamp object is switched off so the reward
                // cannot be taken a second time.
                _Colliderstamp.mSpriteStampBase.mOwner.TriggerEnd();
                _Colliderstamp.gameObject.SetActive(false);
            }
        }
        // Runs on both the harm and non-harm paths, even when the reward was not taken.
        other.enabled = false;
    }
    /// <summary>
    /// Every bullet goes through PlayerBeHit. A Touch bullet also loses life itself, but only when
    /// the pair is not invincible.
    /// </summary>
    public void TriggerHandle_Bullet(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        if (!_pair.Invincible && _Stampbase.mDestoryType == eDestroyType.Touch)
        {
            _Stampbase.mOwner.LifeInjured(eUnitDieType.Touch);
        }
        if (!_pair.Invincible)
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtbullet);
        }
        
        PlayerBeHit(other, _Stampbase, _self, _pair);
    }
    /// <summary>
    /// Harm colliders always hurt the pair. For Body colliders the pair's state decides: in mid
    /// attack, Touch and Both enemies die on a half hit and MidAtk enemies on a full hit; in
    /// sprint, Touch and Both enemies are knocked out. Every other combination hurts the pair.
    /// </summary>
    public void TriggerHandle_Enemy(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        ColliderParameter mColliderParameter = new ColliderParameter();
        if (_Colliderstamp.mTriggerOrHarmType == eTriggerOrHarmType.Harm)
        {
            if (!_pair.Invincible)
            {
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
            }
            PlayerBeHit(other, _Stampbase, _self, _pair);
        }
        else if (_Colliderstamp.mTriggerOrHarmType == eTriggerOrHarmType.Body)
        {
            if (_pair.mStateMachine.currentState is EState_PairMidAtk)
            {
                if (_Stampbase.mDestoryType == eDestroyType.Both || _Stampbase.mDestoryType == eDestroyType.Touch)
                {
                    // The trigger overloads measure toward the other collider's center, with its
                    // offset added, instead of toward contact points.
                    if (CheckHitMidAtkHalf(other, _self, _pair, mColliderParameter))
                    {
                        SpriteUnit tmpUnit = _Stampbase.mOwner;
                        if (tmpUnit == null)
                        {
                            Debug.LogError("逻辑物件SpriteUnit找不到 -- PairTriggerHandle");
                            return;
                        }
                        UnitDead(other, tmpUnit, mColliderParameter.mDirection, eUnitDieType.HalfMidatk);
                        _pair.mStateMachine.StartShrinkJump();
                        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_hitflyout);
                    }
                    else
                    {
                        // A Touch or Both enemy outside the 75 cone is hit from the wrong side and
                        // hurts the pair instead.
                        if (!_pair.Invincible)
                        {
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
                        }
                        PlayerBeHit(other, _Stampbase, _self, _pair);
                    }
                }
                else if (_Stampbase.mDestoryType == eDestroyType.MidAtk)
                {
                    int tmpHitCompeleteResult = CheckHitMidAtkCompelete(other, _self, _pair, mColliderParameter);
                    switch (tmpHitCompeleteResult)
                    {
                        //攻击错误，执行攻击
                        case 0:
                            if (!_pair.Invincible)
                            {
                                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
                            }
                            PlayerBeHit(other, _Stampbase, _self, _pair);
                            break;
                        case 1:
                            // A partial hit on a MidAtk enemy hurts neither side; the pair only
                            // bounces.
                            _pair.mStateMachine.StartShrinkJump();
                            break;
                        case 2:
                            SpriteUnit tmpUnit = _Stampbase.mOwner;
                            if (tmpUnit == null)
                            {
                                Debug.LogError("逻辑物件SpriteUnit找不到 -- PairTriggerHandle");
                                return;
                            }
                            // UnitDead disables other before injuring the enemy, so that collider
                            // raises no further trigger events.
                            UnitDead(other, tmpUnit, mColliderParameter.mDirection, eUnitDieType.AllMidAtk);
                            _pair.mStateMachine.StartShrinkJump();
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_clampgood);
                            break;
                    }
                }
                else//错误的碰撞
                {
                    if (!_pair.Invincible)
                    {
                        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
                    }
                    PlayerBeHit(other, _Stampbase, _self, _pair);
                }
            }
            else if (_pair.mStateMachine.currentState is EState_PairSprint)
            {
                if (_Stampbase.mDestoryType == eDestroyType.Both || _Stampbase.mDestoryType == eDestroyType.Touch)
                {
                    // The knockout direction and effect come from the centers of the two sprites;
                    // see PlayerSprintEnemyOutTrigger.
                    PlayerSprintEnemyOutTrigger(_Stampbase, other, _self, _pair);
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_hitflyout);
                }
                else//错误类型的碰撞
                {
                    if (!_pair.Invincible)
                    {
                        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
                    }
                    PlayerBeHit(other, _Stampbase, _self, _pair);
                }
            }
            else
            {
                if (!_pair.Invincible)
                {
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurtemeny);
                }
                PlayerBeHit(other, _Stampbase, _self, _pair);
            }
        }
    }
    /// <summary>
    /// The SpawBullet part sparkles and has its object switched off, hurting nobody. Sprint traps
    /// break while the pair is sprinting and hurt it otherwise, and all other traps hurt it.
    /// </summary>
    public void TriggerHandle_Trap(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        //刺狐机
        if (_Colliderstamp.mTriggerOrHarmType == eTriggerOrHarmType.SpawBullet)
        {
            _Colliderstamp.mSpriteStampBase.mOwner.HitTriggerSparkle(_self);
            _Colliderstamp.gameObject.SetActive(false);
        }
        //冲刺
        else if (_Stampbase.mDestoryType == eDestroyType.Sprint)
        {
            //冲刺直接撞开
            if (_pair.mStateMachine.currentState is EState_PairSprint)
            {
                // A trap broken by sprint always dies with the fixed up direction, whichever side
                // it was hit from.
                UnitDead(other, _Stampbase.mOwner, Vector3.up, eUnitDieType.Sprite);
            }
            else
            {
                if (!_pair.Invincible)
                {
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurttrap);
                }
                PlayerBeHit(other, _Stampbase, _self, _pair);
            }
        }
        else
        {
            if (!_pair.Invincible)
            {
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_playerhurttrap);
            }
            PlayerBeHit(other, _Stampbase, _self, _pair);
        }
    }
    /// <summary>
    /// Only Touch items react here. Items with any other destroy type do nothing.
    /// </summary>
    public void TriggerHandle_Item(Collider2D other, SpriteStampBase _Stampbase, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        if (_Stampbase.mDestoryType == eDestroyType.Touch)
        {
            _Colliderstamp.mSpriteStampBase.mOwner.HitTriggerSparkle(_self);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_getitem);
        }
    }
    /// <summary>
    /// Boss shares the enemy handler, and editor types not listed in the switch are ignored.
    /// </summary>
    public void PairTriggerHandle(Collider2D other, TriggerColliderStamp _Colliderstamp, SpritePlayer _self, SpritePair _pair)
    {
        SpriteStampBase tSpriteBase = _Colliderstamp.mSpriteStampBase;
        switch (tSpriteBase.mBaseType)
        {
            case eEditorSpriteType.Reward_Crystal:
                TriggerHandle_RewardCrystal(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Reward_Special:
                TriggerHandle_RewardSpecial(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Bullet:
                TriggerHandle_Bullet(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Enemy:
                TriggerHandle_Enemy(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Trap:
                TriggerHandle_Trap(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Boss:
                TriggerHandle_Enemy(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
            case eEditorSpriteType.Item:
                TriggerHandle_Item(other, tSpriteBase, _Colliderstamp, _self, _pair);
                break;
        }
    }
    /// <summary>
    /// 通知得到障碍碰撞
    /// </summary>
    /// <param name="_stamp"></param>
    void GetObstacleScoreCheck(SpriteStampBase _stamp)
    {
        // Broadcast after an obstacle is destroyed by mid attack or sprint. The event carries both
        // the stamp and its owner unit.
        EventInterface.BroadCastEvent(new Event_Game_GetRewardObstacle() { mGetType = _stamp, mUnit = _stamp.mOwner });
    }
    /// <summary>
    /// 通知添加小星星
    /// </summary>
    /// <param name="_stamp"></param>
    void GetScoreToGeneralEvent(SpriteStampBase _stamp)
    {
        // Crystals are the only caller in this class.
        EventInterface.BroadCastEvent(new Event_Game_GetNormalScore() { mStampbase = _stamp});
    }
    /// <summary>
    /// 玩家的Collider冲撞障碍物
    /// </summary>
    /// <param name="_sprite"></param>
    /// <param name="_collistion"></param>
    /// <param name="_self"></param>
    /// <param name="_pair"></param>
    void PlayerSprintOutCollider(SpriteStampBase _sprite, Collision2D _collistion, SpritePlayer _self, SpritePair _pair)
    {
        // Injures the unit with the Sprite die type. Unlike the trigger sprint path, this path
        // sets no death direction and plays no sprint-out effect.
        SpriteUnit tmpUnit = _sprite.mOwner;
        if (tmpUnit == null)
        {
            Debug.LogError("逻辑物件SpriteUnit找不到 -- PlayerSprintOutCollider");
            return;
        }
        tmpUnit.LifeInjured(eUnitDieType.Sprite);
    }
    /// <summary>
    /// Collision overload: finds the unit through the stamp and sets its death direction before
    /// LifeInjured.
    /// </summary>
    void UnitDead(SpriteStampBase _sprite, Vector3 _dir, eUnitDieType _dietype)
    {
        SpriteUnit tUnit = _sprite.mOwner;
        tUnit.mDeadDirection = _dir;
        tUnit.LifeInjured(_dietype);
    }
    /// <summary>
    /// Trigger overload: also disables the overlapping collider before LifeInjured, so the same
    /// overlap raises no further trigger events.
    /// </summary>
    void UnitDead(Collider2D other, SpriteUnit _unity, Vector3 _dir, eUnitDieType _dietype)
    {
        _unity.mDeadDirection = _dir;
        other.enabled = false;
        _unity.LifeInjured(_dietype);
    }
    void PlayerSprintEnemyOutTrigger(SpriteStampBase _sprite, Collider2D _other, SpritePlayer _self, SpritePair _pair)
    {
        SpriteUnit tmpUnit = _sprite.mOwner;
        if (tmpUnit == null)
        {
            Debug.LogError("逻辑物件SpriteUnit找不到 -- PlayerSprintOut");
            return;
        }
        // The effect sits on the player's circle edge, on the side facing the unit. Example:
        // player at (0,0), unit at (0,10), radius 3 gives direction (0,1) and an effect at (0,3).
        Vector3 direction = tmpUnit.mRoot.transform.position - _self.mRoot.transform.position;
        direction.Normalize();

        Vector3 tEffectPos = _self.mRoot.transform.position + direction * (_self.mCircleCollider.radius);
        float angle = GraphTools.CountAngleByZ(direction, Vector3.up);
        // If the stamp has a configured prefab, that prefab's UnitEffectStamp is passed to style
        // the effect. Without a prefab, null is passed.
        GameObject mEffectPrefabe = _sprite.mConfigPrefabe;
        if (mEffectPrefabe != null)
        {
            UnitEffectStamp mEffectStamp = mEffectPrefabe.GetComponent<UnitEffectStamp>();
            _pair.mPairEffect.PlaySprintOut(tEffectPos, angle, mEffectStamp);
        }
        else
        {
            _pair.mPairEffect.PlaySprintOut(tEffectPos, angle, null);
        }

        UnitDead(_other, tmpUnit, direction, eUnitDieType.Sprite);
    }
    /// <summary>
    /// Does nothing while the pair is invincible. Otherwise it injures the pair and places the
    /// injury effect on the player's circle edge toward the other transform. Example: player at
    /// (0,0), other at (3,4), radius 2 gives direction (0.6,0.8) and an effect at (1.2,1.6).
    /// </summary>
    void PlayerBeHit(Collider2D other, SpriteStampBase _stampBase, SpritePlayer _self, SpritePair _pair)
    {
        if (!_pair.Invincible)
        {
            _pair.BeInjure(_self);
            Vector3 direction = other.transform.position - _self.mRoot.transform.position;
            direction.Normalize();

            Vector3 tEffectPos = _self.mRoot.transform.position + direction * (_self.mCircleCollider.radius);
            GameObject mEffectPrefabe = _stampBase.mConfigPrefabe;
            if (mEffectPrefabe != null)
            {
                UnitEffectStamp mEffectStamp = mEffectPrefabe.GetComponent<UnitEffectStamp>();
                _pair.mPairEffect.PlayInjure(tEffectPos, mEffectStamp);
            }
            else
            {
                _pair.mPairEffect.PlayInjure(tEffectPos, null);
            }

        }
    }

    /// <summary>
    /// Slows the pair when any contact's reversed normal is within 75 of +X, measured by
    /// GraphTools.CountAngleByZ. Only the first matching contact acts, calling BeginSlowDown once
    /// with 0.1f and true.
    /// </summary>
    void CheckCollisionShouldSlow(Collision2D other, SpritePair _pair, SpritePlayer _self)
    {
        Vector2 tLocalRight = new Vector2(1, 0);
        for (int i = 0; i < other.contacts.Length; i++)
        {
            ContactPoint2D tone = other.contacts[i];

            //计算每个点的法线，与两旋转器的水平中心做夹角计算
            float value = GraphTools.CountAngleByZ(-tone.normal, tLocalRight);
            if (Mathf.Abs(value) < 75)
            {
                _pair.BeginSlowDown(_self, 0.1f,true);
                break;
            }
        }
    }
    /// <summary>
    /// Collision version of the complete-hit check. It returns 0 when no contact lies inside the 70
    /// cone around the controller's vertical direction. It returns 2 only when the move range is
    /// large enough and the object sits between the two controllers at nearly equal distances.
    /// Otherwise it returns 1, and both 1 and 2 play an effect.
    /// </summary>
    int CheckHitMidAtkCompelete(Collision2D other, SpritePlayer _self, SpritePair _pair, ColliderParameter _pararmeter)
    {
        int tHitResult = -1;
        //目标位置
        ControlPos tTargetPos = null;
        // The axis is +Y when the chosen controller's mDir is 1 and -Y for any other value.
        Vector2 dirPos_pair = new Vector2(0, 0);
        //如果是Control1跟随自己的话就取Control1，如果不是就取Control2
        if (_pair.mPairMotion.mControl1.mFollowSprite == _self)
        {
            tTargetPos = _pair.mPairMotion.mControl1;
        }
        else
        {
            tTargetPos = _pair.mPairMotion.mControl2;
        }
        if (tTargetPos.mDir == 1)
        {
            dirPos_pair.y = 1;
        }
        else
        {
            dirPos_pair.y = -1;
        }
        //八叉玩家的位置(距离碰撞对象的点来算)
        Vector2 dirPos_self = new Vector2(_self.mRoot.transform.position.x, _self.mRoot.transform.position.y);

        Vector3 oneAverageNormal= Vector3.zero;
        Vector3 oneAveragePoint = Vector3.zero;
        // The first contact whose direction from the player lies within 70 of the axis wins, and
        // its direction and point are kept for the effect.
        for (int i = 0; i < other.contacts.Length; i++)
        {
            ContactPoint2D tone = other.contacts[i];
            //碰撞位置到玩家的方向，加起来就是玩家与碰撞对象的最近距离
            Vector2 dir = tone.point - dirPos_self;
            dir.Normalize();
            Vector3 tmpDir = new Vector3(dir.x, dir.y, 0);

            //计算玩家的移动方向，与两旋转器的水平中心做夹角计算
            float hitvalue = GraphTools.CountAngleByZ(tmpDir, dirPos_pair);
            if (Mathf.Abs(hitvalue) < 70)
            {
                _pararmeter.mDirection = dir;
                tHitResult = 1;
                oneAverageNormal = tmpDir;
                oneAveragePoint = tone.point;
                break;
            }
        }
        if (tHitResult == -1)
        {
            return 0;
        }
        // This reads mControl1's range whichever controller follows _self.
        if (_pair.mPairMotion.mControl1.mMoveRange < mInvalidRange)
        {
            PlayMidAtkEft(_pair, oneAverageNormal, oneAveragePoint);
            return 1;
        }

        // The object's center is its transform position plus the collider offset, added without
        // rotation or scale.
        Vector3 tRotationPos = other.transform.position;
        tRotationPos.x += other.collider.offset.x;
        tRotationPos.y += other.collider.offset.y;
        //计算与两个旋转器的中心点
        Vector3 control1_pos = _pair.mPairMotion.mControl1.mFollowSprite.mRoot.transform.position;
        Vector3 conrtol2_pos = _pair.mPairMotion.mControl2.mFollowSprite.mRoot.transform.position;
        //算出与两个旋转器的距离
        float control1_distance = Vector3.Distance(control1_pos, tRotationPos);
        float control2_distance = Vector3.Distance(conrtol2_pos, tRotationPos);
        // Example: controllers at y=0 and y=100 and an object at y=50, with distances 60 and 70,
        // differ by 10 < 25. Then pos1=50 and pos2=-50 multiply to -2500 < 0, so the result is a
        // full hit.
        if (Mathf.Abs(control1_distance - control2_distance) < mCompeleteHitFixY)
        {
            //判断碰撞位置是否在两个旋转器的中间（Y轴）
            float pos1 = tRotationPos.y - control1_pos.y;
            float pos2 = tRotationPos.y - conrtol2_pos.y;
            // The product is negative only when the object's y lies strictly between the
            // controllers' y values. An equal y gives 0 and leaves the result partial.
            if (pos1 * pos2 < 0)
            {
                PlayMidAtkEftCompelete(_pair);
                return 2;
            }
        }
        PlayMidAtkEft(_pair, oneAverageNormal, oneAveragePoint);
        return 1;
    }
    /// <summary>
    /// Returns true at the first contact within 75 of the controller's vertical axis, after setting
    /// the direction and playing the effect. It returns false when no contact qualifies or there
    /// are none.
    /// </summary>
    bool CheckHitMidAtkHalf(Collision2D other, SpritePlayer _self, SpritePair _pair, ColliderParameter _pararmeter)
    {
        //目标位置
        ControlPos tTargetPos = null;
        Vector2 dirPos_pair = new Vector2(0, 0);
        //如果是Control1跟随自己的话就取Control1，如果不是就取Control2
        if (_pair.mPairMotion.mControl1.mFollowSprite == _self)
        {
            tTargetPos = _pair.mPairMotion.mControl1;
        }
        else
        {
            tTargetPos = _pair.mPairMotion.mControl2;
        }
        if (tTargetPos.mDir == 1)
        {
            dirPos_pair.y = 1;
        }
        else
        {
            dirPos_pair.y = -1;
        }
        //八叉玩家的位置(距离碰撞对象的点来算)
        Vector2 dirPos_self = new Vector2(_self.mRoot.transform.position.x, _self.mRoot.transform.position.y);
        for (int i = 0; i < other.contacts.Length; i++)
        {
            ContactPoint2D tone = other.contacts[i];
            //碰撞位置到玩家的方向，加起来就是玩家与碰撞对象的最近距离
            Vector2 dir = tone.point - dirPos_self;
            dir.Normalize();
            Vector3 tmpDir = new Vector3(dir.x, dir.y, 0);


            //计算玩家的移动方向，与两旋转器的水平中心做夹角计算
            float is_LeftOrRight = GraphTools.CountAngleByZ(tmpDir, dirPos_pair);
            if (Mathf.Abs(is_LeftOrRight) < 75)
            {
                _pararmeter.mDirection = dir;
                PlayMidAtkEft(_pair, tmpDir, tone.point);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same as the half check but with a 120 cone, so more contacts pass. Callers use it on wrong
    /// or stamp-less hits only to decide whether the pair bounces.
    /// </summary>
    bool CheckFalseHitMidAtkHalf(Collision2D other, SpritePlayer _self, SpritePair _pair, ColliderParameter _pararmeter)
    {
        //目标位置
        ControlPos tTargetPos = null;
        Vector2 dirPos_pair = new Vector2(0, 0);
        //如果是Control1跟随自己的话就取Control1，如果不是就取Control2
        if (_pair.mPairMotion.mControl1.mFollowSprite == _self)
        {
            tTargetPos = _pair.mPairMotion.mControl1;
        }
        else
        {
            tTargetPos = _pair.mPairMotion.mControl2;
        }
        if (tTargetPos.mDir == 1)
        {
            dirPos_pair.y = 1;
        }
        else
        {
            dirPos_pair.y = -1;
        }
        //八叉玩家的位置(距离碰撞对象的点来算)
        Vector2 dirPos_self = new Vector2(_self.mRoot.transform.position.x, _self.mRoot.transform.position.y);
        for (int i = 0; i < other.contacts.Length; i++)
        {
            ContactPoint2D tone = other.contacts[i];
            //碰撞位置到玩家的方向，加起来就是玩家与碰撞对象的最近距离
            Vector2 dir = tone.point - dirPos_self;
            dir.Normalize();
            Vector3 tmpDir = new Vector3(dir.x, dir.y, 0);


            //计算玩家的移动方向，与两旋转器的水平中心做夹角计算
            float is_LeftOrRight = GraphTools.CountAngleByZ(tmpDir, dirPos_pair);
            if (Mathf.Abs(is_LeftOrRight) < 120)
            {
                _pararmeter.mDirection = dir;
                PlayMidAtkEft(_pair, tmpDir, tone.point);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The effect is rotated by the angle between the reversed hit direction and up.
    /// </summary>
    void PlayMidAtkEft(SpritePair _pair, Vector3 _dir, Vector3 _pos)
    {
        float value = GraphTools.CountAngleByZ(-_dir, Vector3.up);
        _pair.mPairEffect.PlayMidAtkOut(_pos, value);
    }
    /// <summary>
    /// A full hit plays one effect at each controller.
    /// </summary>
    void PlayMidAtkEftCompelete(SpritePair _pair)
    {
        PlayByControlPos(_pair.mPairMotion.mControl1, _pair);
        PlayByControlPos(_pair.mPairMotion.mControl2, _pair);
    }
    /// <summary>
    /// Places the effect on the edge of the controller's sprite circle along its mDir axis, rotated
    /// 0 for mDir 1 and 180 otherwise. Example: sprite at (5,5), radius 2, mDir -1 gives an effect
    /// at (5,3) with rotation 180.
    /// </summary>
    void PlayByControlPos(ControlPos _control, SpritePair _pair)
    {
        Vector3 tmpDir = Vector3.zero;
        float tmpRotationZ = 0;
        if (_control.mDir == 1)
        {
            tmpDir.y = 1;
            tmpRotationZ = 0;
        }
        else
        {
            tmpDir.y = -1;
            tmpRotationZ = 180;
        }
        Vector3 tEffectPos = _control.mFollowSprite.mRoot.transform.position + tmpDir * (_control.mFollowSprite.mCircleCollider.radius);
        _pair.mPairEffect.PlayMidAtkOut(tEffectPos, tmpRotationZ);
    }
    /// <summary>
    /// Trigger version: it uses one direction from the player to the other collider's center and a
    /// 75 cone instead of per-contact 70.
    /// </summary>
    int CheckHitMidAtkCompelete(Collider2D other, SpritePlayer _self, SpritePair _pair, ColliderParameter _pararmeter)
    {
        int tHitResult = -1;
        //目标位置
        ControlPos tTargetPos = null;
        Vector2 dirPos_pair = new Vector2(0, 0);
        //如果是Control1跟随自己的话就取Control1，如果不是就取Control2
        if (_pair.mPairMotion.mControl1.mFollowSprite == _self)
        {
            tTargetPos = _pair.mPairMotion.mControl1;
        }
        else
        {
            tTargetPos = _pair.mPairMotion.mControl2;
        }
        if (tTargetPos.mDir == 1)
        {
            dirPos_pair.y = 1;
        }
        else
        {
            dirPos_pair.y = -1;
        }
        Vector2 dirPos_self = new Vector2(_self.mRoot.transform.position.x, _self.mRoot.transform.position.y);
        //碰撞对象的中心位置
        Vector2 tOtherPos = new Vector2(other.transform.position.x, other.transform.position.y);
        tOtherPos += other.offset;
        Vector2 dir = tOtherPos - dirPos_self;
        dir.Normalize();
        Vector3 tmpDir = new Vector3(dir.x, dir.y, 0);

        //计算玩家的移动方向，与两旋转器的水平中心做夹角计算
        float hitvalue = GraphTools.CountAngleByZ(tmpDir, dirPos_pair);
        if (Mathf.Abs(hitvalue) < 75)
        {
            _pararmeter.mDirection = dir;
            tHitResult = 1;
        }
        if (tHitResult == -1)
        {
            return 0;
        }
        if (_pair.mPairMotion.mControl1.mMoveRange < mInvalidRange)
        {
            PlayMidAtkEft(_pair, tmpDir, tOtherPos);
            return 1;
        }

        //计算与两个旋转器的中心点
        Vector3 control1_pos = _pair.mPairMotion.mControl1.mFollowSprite.mRoot.transform.position;
        Vector3 conrtol2_pos = _pair.mPairMotion.mControl2.mFollowSprite.mRoot.transform.position;
        //算出与两个旋转器的距离
        float control1_distance = Vector3.Distance(control1_pos, tOtherPos);
        float control2_distance = Vector3.Distance(conrtol2_pos, tOtherPos);
        if (Mathf.Abs(control1_distance - control2_distance) < mCompeleteHitFixY)
        {
            //判断碰撞位置是否在两个旋转器的中间（Y轴）
            float pos1 = tOtherPos.y - control1_pos.y;
            float pos2 = tOtherPos.y - conrtol2_pos.y;
            if (pos1 * pos2 < 0)
            {
                PlayMidAtkEftCompelete(_pair);
                return 2;
            }
        }
        PlayMidAtkEft(_pair, tmpDir, tOtherPos);
        return 1;
    }
    /// <summary>
    /// Trigger version of the half check. It tests the single direction toward the collider's
    /// center, so it either passes at once or returns false.
    /// </summary>
    bool CheckHitMidAtkHalf(Collider2D other, SpritePlayer _self, SpritePair _pair, ColliderParameter _pararmeter)
    {
        //目标位置
        ControlPos tTargetPos = null;
        Vector2 dirPos_pair = new Vector2(0, 0);
        //如果是Control1跟随自己的话就取Control1，如果不是就取Control2
        if (_pair.mPairMotion.mControl1.mFollowSprite == _self)
        {
            tTargetPos = _pair.mPairMotion.mControl1;
        }
        else
        {
            tTargetPos = _pair.mPairMotion.mControl2;
        }
        if (tTargetPos.mDir == 1)
        {
            dirPos_pair.y = 1;
        }
        else
        {
            dirPos_pair.y = -1;
        }
        Vector2 dirPos_self = new Vector2(_self.mRoot.transform.position.x, _self.mRoot.transform.position.y);
        //碰撞对象的中心位置
        Vector2 tOtherPos = new Vector2(other.transform.position.x, other.transform.position.y);
        tOtherPos += other.offset;
        Vector2 dir = tOtherPos - dirPos_self;
        dir.Normalize();
        Vector3 tmpDir = new Vector3(dir.x, dir.y, 0);

        //计算玩家的移动方向，与两旋转器的水平中心做夹角计算
        float is_LeftOrRight = GraphTools.CountAngleByZ(tmpDir, dirPos_pair);
        if (Mathf.Abs(is_LeftOrRight) < 75)
        {
            _pararmeter.mDirection = dir;
            PlayMidAtkEft(_pair, tmpDir, tOtherPos);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Registers the handler as an event listener. Destory unregisters it after base teardown.
    /// </summary>
    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        EventInterface.RegistEventListener(this);
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Destory()
    {
        base.Destory();
        EventInterface.UnRegistEventListener(this);
    }
}
