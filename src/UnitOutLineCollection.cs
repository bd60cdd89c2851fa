/*
 * Attaches challenge marker effects to sprites and keeps them so they can be destroyed together.
 * SetUpUnit picks an effect by challenge type from the global effect factory, parents it to the
 * sprite's ChallengePos child or to its root, and records it. Exit destroys the recorded effects,
 * and Destory also clears the list. Init must run before any add call, because the effect factory
 * is reached through the global data it fetches.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitOutLineCollection
{
    protected MHGlobalData mGlobal = null;
    protected List<GameObject> mSpriteList = new List<GameObject>();

    public void Init()
    {
        mGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
    }
    //为物体添加轮廓
    protected void SetUpUnit(SpriteBase _base, eChallengeLogicType _logic)
    {
        GameObject effect = null;

        // None is logged but not rejected; it reaches the default case and no effect is created.
        if (_logic == eChallengeLogicType.None)
        {
            Debug.LogError("挑战的标记为空!");
        }

        switch (_logic)
        {
            case eChallengeLogicType.AtkEnemy:    //攻击敌人
                effect = mGlobal.mEftFactory.GetEffect(eEffectType.Challenge_Attack, Vector3.zero);
                break;
            case eChallengeLogicType.ClampEnemy:  //摄取敌人
                effect = mGlobal.mEftFactory.GetEffect(eEffectType.Challenge_Clamp, Vector3.zero);
                break;
            case eChallengeLogicType.GetReward:    //获得奖励
                effect = mGlobal.mEftFactory.GetEffect(eEffectType.Challenge_Reward, Vector3.zero);  
                break;
            case eChallengeLogicType.HitJump:     //碰到不动
                effect = mGlobal.mEftFactory.GetEffect(eEffectType.Challenge_Hitjump, Vector3.zero);
                break;
            default:
                break;
        }

        if (effect != null)
        {
            // Sprites without a ChallengePos child get the effect on their root transform.
            Transform tokenTrans = _base.mRoot.FindScriptInChild<Transform>("ChallengePos");
            if (tokenTrans == null)
            {
                tokenTrans = _base.mRoot.transform;
            }
            effect.SetGameObjectParent(tokenTrans);
            Vector3 apos = effect.transform.position;
            // Only the world z is forced to 100, after parenting, so x and y stay where the effect
            // was placed.
            apos.z = 100f;//添加必须在怪物up层
            effect.transform.position = apos;
            mSpriteList.Add(effect);
        }
    }

    //为指定的Sprite添加轮廓
    public void AddSpriteOutLine(SpriteBase _sprite, eChallengeLogicType _logic)
    {
        SetUpUnit(_sprite, _logic);
    }

    //为指定的组合添加轮廓
    public void AddSpritesOutLine(List<SpriteBase> _sprites, eChallengeLogicType _logic)
    {
        for (int i = 0; i < _sprites.Count; i ++)
        {
            SetUpUnit(_sprites[i], _logic);
        }
    }

    public void Exit()
    {
        for (int i = 0; i < mSpriteList.Count; i++)
        {
            // Entries stay in the list after Exit, but Unity reports destroyed objects as null, so
            // a second Exit skips them.
            if (mSpriteList[i] != null)
            {
                GameObject.Destroy(mSpriteList[i]);
            }
        }
    }

    public void Destory()
    {
        Exit();
        mSpriteList.Clear();
    }
}
