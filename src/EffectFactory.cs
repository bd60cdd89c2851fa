/*
 * Instantiates visual effects under one shared EffectRoot below the display root, at world z 100
 * with particle sorting order 100. Effects come two ways: by eEffectType from a dictionary filled
 * from a common map and a per-level map, or from the UnitEffectStamp on a sprite's configured
 * prefab, where the type picks one of its slots. Init must run before any play call, since every
 * clone is parented to EffectRoot. SetUpLevelEft registers a level's effects and ClearLevelEft
 * removes them so the next level can register its own; returned objects belong to the caller.
 */
using System.Collections.Generic;
using DevTools;
using UnityEngine;

public class EffectFactory
{
	private MHGlobalData mGlobalData;

    /// <summary>
    /// One stamp per type; the first registration wins and later duplicates are only logged.
    /// </summary>
    private Dictionary<eEffectType, EffectStamp> mEffectDict = new Dictionary<eEffectType, EffectStamp>();

    private GameObject mEffectRoot;
    private EffectMapStamp mCommonEftMap;
    private EffectMapStamp mCurrectLevelEftMap;

    public MatrialMapStamp mMaterialMap;

	

    public EffectFactory()
    {
    }

    /// <summary>
    /// Needs MHGlobalData's display root, so it must run after that module is set up.
    /// </summary>
    public void Init()
    {
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mEffectRoot = new GameObject();
        mEffectRoot.name = "EffectRoot";
        mEffectRoot.SetGameObjectParent(mGlobalData.mDisplayRoot.transform);

    }

    public void SetUpMaterialMap(MatrialMapStamp _LoadStamp)
    {
        mMaterialMap = _LoadStamp;
    }
    public void SetUpCommonEft(EffectMapStamp _LoadStamp)
    {
        mCommonEftMap = _LoadStamp;
        SetEffectMapToDict(mCommonEftMap);
    }
    public void SetUpLevelEft(EffectMapStamp _LoadStamp)
    {
        mCurrectLevelEftMap = _LoadStamp;
        // A level stamp whose type is already registered is not added, yet ClearLevelEft later
        // removes that type's entry regardless.
        SetEffectMapToDict(mCurrectLevelEftMap);
    }

    /// <summary>
    /// Returns null, logging an error, when the sprite has no configured prefab or that prefab has
    /// no UnitEffectStamp; also null when the chosen slot is empty.
    /// </summary>
    public GameObject PlayEffectByConfig(SpriteStampBase _root, Vector3 _pos, eEffectType _type,bool _isParentIn = false)
    {
        GameObject tModel = _root.mConfigPrefabe;
        if (tModel == null)
        {
            Debug.LogError("name:" + _root.name + " 没有配置物体.");
            return null;
        }
        UnitEffectStamp tUnitEffect = tModel.GetComponent<UnitEffectStamp>();

        if (tUnitEffect == null)
        {
            Debug.LogError("name:" + _root.name + " 没有特效配置.");
            return null;
        }


        GameObject tNewEft = this.GetMappingEft(tUnitEffect, _type);
        if (tNewEft != null)
        {
            // The effect is placed under the sprite, given z 100 and the sprite's rotation, then
            // moved to EffectRoot; setting Transform.parent keeps the world pose, so it starts at
            // the sprite but does not follow it.
            if(_isParentIn)
            {
                tNewEft.SetGameObjectParent(_root.transform);
                Vector3 tEftPos = tNewEft.transform.position;
                tEftPos.z = 100;
                tNewEft.transform.position = tEftPos;
                tNewEft.transform.localRotation = Quaternion.identity;
                tNewEft.transform.parent = mEffectRoot.transform;
            }else
            {
                // Only x and y come from _pos; z is forced to 100.
                Vector3 tAdjustPos = tNewEft.transform.position;
                tAdjustPos.x = _pos.x;
                tAdjustPos.y = _pos.y;
                tAdjustPos.z = 100f;
                tNewEft.transform.position = tAdjustPos;

            }
        }


        return tNewEft;

    }
    /// <summary>
    /// Uses the type dictionary; _pos.z is replaced by 100, and an unknown type returns null after
    /// a logged error.
    /// </summary>
    public GameObject PlayEffect(Vector3 _pos, eEffectType _type)
    {
        GameObject tNewEft = GetEffectInstantiateObj(_type);

        if (tNewEft == null)
        {
            return null;
        }

        Vector3 tEftPos = _pos;
        tEftPos.z = 100;
        tNewEft.transform.position = tEftPos;

        return tNewEft;
    }
    /// <summary>
    /// Like PlayEffect but _pos is optional and defaults to the origin, which still gets z 100.
    /// </summary>
    public GameObject GetEffect(eEffectType _type,Vector3 _pos = default(Vector3))
    {
        GameObject tNewEft = GetEffectInstantiateObj(_type);

        if (tNewEft == null)
        {
            return null;
        }

        Vector3 tNewPos = tNewEft.transform.position;
        tNewPos.x = _pos.x;
        tNewPos.y = _pos.y;
        tNewPos.z = 100f;
        tNewEft.transform.position = tNewPos;
        return tNewEft;
    }
    /// <summary>
    /// Takes _root's position and rotation once, then is reparented to EffectRoot, so the effect
    /// does not follow _root afterwards.
    /// </summary>
    public GameObject SetEffectOnObj(GameObject _root,eEffectType _type)
    {
        GameObject tNewEft = GetEffectInstantiateObj(_type);

        if (tNewEft == null)
        {
            return null;
        }
        tNewEft.SetGameObjectParent(_root.transform);
        tNewEft.transform.localRotation = Quaternion.identity;
        tNewEft.transform.parent = mEffectRoot.transform;

        Vector3 tNewPos = tNewEft.transform.position;

        tNewPos.z = 100;
        tNewEft.transform.position = tNewPos;

        return tNewEft;
    }
    public void ClearLevelEft()
    {
        DeleteEffectLevelMap();
    }


    /// <summary>
    /// An unhandled type is logged and an empty slot returns null without a log; otherwise the
    /// clone is sorted at 100 and put under EffectRoot.
    /// </summary>
    public GameObject GetMappingEft(UnitEffectStamp _stamp, eEffectType _type)
    {
        GameObject tSrcEft = null;
        switch (_type)
        {
            case eEffectType.Unit_Vanish: tSrcEft = _stamp.mVanishPlay; break;
            case eEffectType.Unit_Hit: tSrcEft = _stamp.mHitPlay; break;
            case eEffectType.Unit_Appear: tSrcEft = _stamp.mAppearPlay; break;
            case eEffectType.Unit_PlayerHit: tSrcEft = _stamp.mPlayerHit; break;
            case eEffectType.Unit_BackUp1: tSrcEft = _stamp.mBackUpEft1; break;
            case eEffectType.Unit_BackUp2: tSrcEft = _stamp.mBackUpEft2; break;

            default: Debug.LogError("没有找到要播放的类型" + _type + " 的特效:" + _stamp.name); break;
        }

        if (tSrcEft == null)
        {
            return null;
        }

        GameObject tNewEft = GameObject.Instantiate(tSrcEft) as GameObject;
        SetParticleSystemSortingOrder(tNewEft, 100);
        tNewEft.SetGameObjectParent(mEffectRoot.transform);

        return tNewEft;


    }

    /// <summary>
    /// Duplicate types are logged and skipped, so calling this twice with the same map adds nothing
    /// new.
    /// </summary>
    protected void SetEffectMapToDict(EffectMapStamp _effect)
    {
        for (int i = 0; i < _effect.mEffect.Length; ++i)
        {
            EffectStamp tStamp = _effect.mEffect[i];
            if (mEffectDict.ContainsKey(tStamp.mEffectType))
            {
                Debug.LogError("已经包含了这个特效:" + tStamp.mEffectType + " name:" + tStamp.name);
            }
            else
            {
                mEffectDict.Add(tStamp.mEffectType, tStamp);
            }
        }

    }

    /// <summary>
    /// Removes by type only and keeps the map reference, so a repeated call removes nothing
    /// further.
    /// </summary>
    protected void DeleteEffectLevelMap()
    {
        if (mCurrectLevelEftMap != null)
        {
            for (int i = 0; i < mCurrectLevelEftMap.mEffect.Length; ++i)
            {
                EffectStamp tStamp = mCurrectLevelEftMap.mEffect[i];
                if (mEffectDict.ContainsKey(tStamp.mEffectType))
                {
                    mEffectDict.Remove(tStamp.mEffectType);
                }
            }
        }
    }
	
    private EffectStamp GetEffectStamp(eEffectType _type)
    {
        if (mEffectDict.ContainsKey(_type))
        {
            return mEffectDict[_type];
        }

        Debug.LogError("找不到特效:" + _type);
        return null;

    }
    private GameObject GetEffectInstantiateObj(eEffectType _type)
    {
        EffectStamp tEft = GetEffectStamp(_type);
        if (tEft == null)
        {
            return null;
        }

        GameObject tPrefab = GameObject.Instantiate(tEft.gameObject) as GameObject;
        SetParticleSystemSortingOrder(tPrefab, 100);
        tPrefab.SetGameObjectParent(mEffectRoot.transform);

        return tPrefab;
    }

    /// <summary>
    /// ParticleSystem always comes with a ParticleSystemRenderer, so each found system has a
    /// Renderer to set.
    /// </summary>
    public void SetParticleSystemSortingOrder(GameObject _eft, int _order)
    {
        List<ParticleSystem> tParticles = _eft.FindScriptInChilds<ParticleSystem>();
        for (int i = 0; i < tParticles.Count; ++i)
        {
            ParticleSystem tParticle = tParticles[i];
            Renderer tRender = tParticle.GetComponent<Renderer>();
            tRender.sortingOrder = _order;
        }
    }
}
