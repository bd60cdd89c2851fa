/*
 * Handles a shooting skull's death, in which it fires its last bullets. Create caches the effect
 * factory, stamp, map unit factory and the game's shoot strategy, and finds the child transform
 * named kulou_attack. Enter plays the death animation and shows that child. When the dead
 * animation raises its atk event, the skull is hidden, the vanish effect plays and bullets go
 * left, either one straight left or a fan from GetLeftScatterDirect, followed by PlayVanishEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class EState_Die_ShootSkull : SpriteStateBase
{
    private EffectFactory mEftFactory;
    public SpriteUnit mSelfSpriteUnit;
    protected SStamp_Enemy mEnemyStamp;
    protected MapToUnitFactory mFactory;
    protected GLP_ShootStrategy mShootStrategy;
    protected GameObject mEftAttack;

    //获得所有角度信息
    protected List<Vector3> GetLeftScatterDirect(int _Count, float _maxangle)
    {
        // Angles step evenly from -90 - max/2 up to -90 + max/2 before GraphTools turns each into
        // a direction whose x is then mirrored; e.g. count 3 and max 60 give steps of 30 and
        // angles -120, -90 and -60. A count of 1 returns Vector3.left whatever the angle, and a
        // count of 0 returns an empty list.
        List<Vector3> _list = new List<Vector3>();
        if (_Count == 1)
        {
            _list.Add(Vector3.left);
        }
        else
        {
            float itemangle = _maxangle / (float)(_Count - 1);
            for (int i = 0; i < _Count; i++)
            {
                float _start = i * itemangle;
                _start = _start - 90f - _maxangle * 0.5f;
                Vector3 angledir = GraphTools.GetDirectByAngle2D(_start);
                angledir.x = -angledir.x;
                _list.Add(angledir);
            }
        }
        return _list;
    }
    //获取角度散射信息, 生成点处于同一个圆心
    protected List<Vector3> GetLeftScatterPos(int _Count, float _maxangle, float _distance, Vector3 _pos)
    {
        // Each direction is scaled by _distance and added to _pos, so the returned points match
        // the directions index for index.
        List<Vector3> _ret = new List<Vector3>();
        List<Vector3> _dir = GetLeftScatterDirect(_Count, _maxangle);
        for (int i = 0; i < _Count; i++)
        {
            Vector3 _curDir = _dir[i];
            Vector3 _shootPos = _pos + _curDir * _distance;
            _ret.Add(_shootPos);
        }
        return _ret;
    }

    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mSelfSpriteUnit.mIsDead = true;
        // Event listening is set up here so the atk event of the dead animation can reach
        // AnimationEvent.
        mSelfSpriteUnit.mAnimator.SetUpEventListen();
        if (mSelfSpriteUnit.mMoveBase != null)
        {
            mSelfSpriteUnit.mMoveBase.StopMisstion();
        }
        MHGlobalData _data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mEftFactory = _data.mEftFactory;
        mEnemyStamp = mSelfSpriteUnit.mSpriteStamp as SStamp_Enemy;
        mFactory = ToolInterface.GetMoudleHandler<MHMap>().SecrtionMgr.UnitFactory;


        MHGame _game = ToolInterface.GetMoudleHandler<MHGame>();
        mShootStrategy = _game.mShootStrategy;
        mEftAttack = ToolsEx.FindScriptInChild<Transform>(_entity.mRoot, "kulou_attack").gameObject;
    }
    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mSelfSpriteUnit.mIsDead = true;
        mSelfSpriteUnit.AddEventListener(this);
        mSelfSpriteUnit.mAnimator.PlayAnimation(eAnimationState.dead);
        mEftAttack.SetActive(true);

    }
    [EventMethod(0)]
    protected void AnimationEvent(Event_LegayAnimation_Event _event)
    {
        if (_event.mState == eAnimationState.dead &&
            _event.mEvent == eAnimationEventType.atk)
        {
            mSelfSpriteUnit.mRoot.gameObject.SetActive(false);
            mSelfSpriteUnit.mIsEndMove = true;
            mEftFactory.PlayEffectByConfig(mSelfSpriteUnit.mSpriteStamp, mSelfSpriteUnit.mRoot.transform.position, eEffectType.Unit_Vanish);
            SBS_BulletData _data = mSelfSpriteUnit.mSpriteShootData.mBulletData;
            bool _scatter = false;
            int _scatterAmout = 1;
            // A fan is fired only for more than one bullet in the left scatter or target scatter
            // modes; any other case fires one bullet straight left with _scatter false.
            if(_data.mScatterAmout>1)
            {
                if (_data.mShootMode == eShootBulletMode.NoTarget_LeftScatter ||
                    _data.mShootMode == eShootBulletMode.Target_Scatter)
                {
                    _scatter = true;
                    _scatterAmout = _data.mScatterAmout;
                }
            }
          
            if (_scatterAmout == 1)
            {
                mShootStrategy.StartToCreateBulletShoot(
                    mSelfSpriteUnit, mSelfSpriteUnit.mRoot.transform.position,
                    _scatter, Vector3.left);
            }
            else
            {
                //正方向单次攻击获得的左边的角度
                //获得要散射的角度
                float _maxAngle = _scatterAmout * UnityEngine.Random.Range(20f, 30f);
                // The fan widens with the bullet count: 4 bullets spread over 20 to 30 degrees
                // each, 80 to 120 in all, split into 3 equal gaps.
                List<Vector3> _angles = GetLeftScatterDirect(_scatterAmout, _maxAngle);
                for (int i = 0; i < _angles.Count; i++)
                {
                    mShootStrategy.StartToCreateBulletShoot(
                         mSelfSpriteUnit, mSelfSpriteUnit.mRoot.transform.position,_scatter, _angles[i]);
                }
            }
            PlayVanishEffect();
        }
    }

    protected void PlayVanishEffect()
    {
        // Plays another Unit_Vanish effect when the owning sprite is a SpriteUnit, then the
        // stamp's shoot sound part in either case.
        SpriteUnit _unit = mSprite as SpriteUnit;
        if (_unit != null)
        {
            MHGlobalData _data = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
            Vector3 _vec = mSprite.mRoot.transform.position;
            GameObject _eft = _data.mEftFactory.PlayEffectByConfig(_unit.mSpriteStamp, _vec,
                eEffectType.Unit_Vanish);
        }
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayPartAudio(eSoundPart.ShootSound,
            mSelfSpriteUnit.mSpriteStamp, false);
    }
    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
