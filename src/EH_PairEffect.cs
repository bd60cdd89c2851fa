/*
 * Creates, positions and toggles the visual effects of a paired sprite made of two player sprites,
 * using the effect factory from the global data module. Register must run before Init, because
 * Init reads mSpritePair and mEffectFactory, which Register sets. Init takes effects from the
 * factory and parents each one under a named child transform of the pair or of a player, so they
 * follow those transforms. The public Set/Play/Shoot methods later toggle these cached effects or
 * spawn one-off factory effects at given positions. ControlPos at the end only holds data.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class EH_PairEffect:SpriteHandler
{
	private SpritePair          mSpritePair;
	private MHGlobalData        mGlobalData;
    private EffectFactory       mEffectFactory;
    private Trail               mManTrail;
    private Trail               mWomTrail;

    //sprint 
    public GameObject           mSprintPos;
    public effectTray mSprintEft;
    private effectTray mManMidAtk;
    private effectTray mWomMidAtk;
    private GameObject mEnergyBallRoot;
    private effectTray mEnergy_Defult;
    private effectTray mEnergy_GetEn;
    private effectTray mEnergy_BreakOut;

    private GameObject mEnergyObj;
    public EH_PairEffect()
    { 
    }

    /// <summary>
    /// Needs Register to have run first. InitEnergyBall leaves the energy ball hidden, and the
    /// "MainRole_EnergyCyc" child of the pair root is found by name and hidden too; callers reach
    /// it through GetEnergyCycRoot.
    /// </summary>
    public void Init()
    {
        InitTrail();
        InitSprint();
        InitMidAtk();
        InitEnergyBall();

        mEnergyObj = mSpritePair.mRoot.FindScriptInChild<Transform>("MainRole_EnergyCyc").gameObject;
        mEnergyObj.SetActive(false);
    }

    public GameObject GetEnergyCycRoot()
    {
        return mEnergyObj;
    }

    //--方法
    public void  SetTrailEnable(bool _able)
    {
        // Both trails always switch together; no call toggles just one.
        mManTrail.Emit = _able;
        mWomTrail.Emit = _able;
    }
    public void SetMidAtkEnable(bool _able)
    {
        mManMidAtk.Setenable(_able);
        mWomMidAtk.Setenable(_able);
    }


    public void SetSprintEnable(bool _able)
    {
        mSprintEft.Setenable(_able);
    }
    public void PlayHitJump(Vector3 _pos)
    {
        mEffectFactory.PlayEffect(_pos, eEffectType.Pair_HitJump);
    }
    public void PlayOneRoleDead(Vector3 _pos)
    {
        mEffectFactory.PlayEffect(_pos, eEffectType.Pair_Dead);
    }

    public void PlayCrashSmoke(Vector2 _pos)
    {
        mEffectFactory.PlayEffect(_pos, eEffectType.Pair_CrashSmoke);
    }
    public void PlayInjure(Vector3 _pos, UnitEffectStamp _stamp)
    {
        // Depth is forced to 100 whatever z the caller passed.
        _pos.z = 100;
        // A stamp with an mPlayerHit uses the stamp-mapped hit effect; a null stamp or a null
        // mPlayerHit falls back to the generic pair injure effect.
        if (_stamp != null && _stamp.mPlayerHit != null)
        {
            GameObject eft = mEffectFactory.GetMappingEft(_stamp, eEffectType.Unit_PlayerHit);
            eft.transform.position = _pos;
        }
        else
        {
            mEffectFactory.PlayEffect(_pos, eEffectType.Pair_Injure);
        }
    }

    public void PlaySprintOut(Vector3 _pos, float _angle, UnitEffectStamp _stamp)
    {
        _pos.z = 100;
        // The mapped hit effect is an extra effect: the sprint-out effect below plays whether or
        // not a stamp is given.
        if (_stamp != null && _stamp.mHitPlay!=null)
        {
              GameObject Hiteft = mEffectFactory.GetMappingEft(_stamp, eEffectType.Unit_Hit);    
              Hiteft.transform.position = _pos;
        }
        GameObject eft = mEffectFactory.PlayEffect(_pos, eEffectType.Pair_Sprint_Out);
        // Quaternion is a struct, so the rotation is copied, changed and assigned back; setting
        // eulerAngles on localRotation directly would not change the transform. _angle is in
        // degrees about z, e.g. 90 turns the effect a quarter turn counter-clockwise.
        Quaternion quat = eft.transform.localRotation;
        quat.eulerAngles = new Vector3(0.0f, 0.0f, _angle);
        eft.transform.localRotation = quat;
       
    }

    public void PlayMidAtkOut(Vector3 _pos,float _angle)
    {
        GameObject eft = mEffectFactory.PlayEffect(_pos, eEffectType.Pair_PincerHit_Out);
        Quaternion quat = eft.transform.localRotation;
        quat.eulerAngles = new Vector3(0.0f, 0.0f, _angle);
        eft.transform.localRotation = quat;
    }
    public void SetEnergyBallEnable(bool _able)
    {
        mEnergyBallRoot.SetActive(_able);
        // Turning the ball off also stops the get and break-out effects, so they don't reappear
        // when the ball is enabled again; the default effect keeps its state.
        if (_able == false)
        { 
            //置为无
            mEnergy_GetEn.SetEnable(false);
            mEnergy_BreakOut.SetEnable(false);
        }
    }

    public void SetEnergyBallValue(float _Invalue )
    {
        // The size is held to [0.2, 1]: -0.5 clamps to 0 and is raised to 0.2, 0.7 stays 0.7, and
        // 1.5 clamps to 1.
        _Invalue = Mathf.Clamp01(_Invalue);
        if (_Invalue < 0.2f)
        {
            _Invalue = 0.2f;
        }
         mEnergy_Defult.SetSize(_Invalue);
    }

    public void ShootEnergyBallGet()
    {
        // Does nothing while the energy ball, or any parent of it, is inactive.
        if (mEnergyBallRoot.activeInHierarchy == true)
        {
            mEnergy_GetEn.SetEnable(true);
            mEnergy_GetEn.Setenable(true);
        }
    }

    public void ShootEnergyBallBreak()
    {
        if (mEnergyBallRoot.activeInHierarchy == true)
        {
            mEnergy_BreakOut.SetEnable(true);
            mEnergy_BreakOut.Setenable(true);
        }
    }

    private void InitTrail()
    {
        GameObject eft = mEffectFactory.GetEffect(eEffectType.Pair_Trail, Vector3.zero);
        // The second trail is an Instantiate copy of the factory effect, so each player owns its
        // own instance.
        GameObject womeneft = (GameObject)Object.Instantiate(eft);

        mManTrail = eft.GetComponent<Trail>();
        mWomTrail = womeneft.GetComponent<Trail>();
        GameObject manTrraiPos = mSpritePair.mManPlayer.mRoot.FindScriptInChild<Transform>("TraiPos").gameObject;
        ToolsEx.SetGameObjectParent(mManTrail.gameObject, manTrraiPos.transform);
        GameObject womanTrraiPos = mSpritePair.mWomanPlayer.mRoot.FindScriptInChild<Transform>("TraiPos").gameObject;
        ToolsEx.SetGameObjectParent(mWomTrail.gameObject, womanTrraiPos.transform);
    }

    private void InitSprint()
    {
        // The sprint effect hangs under the pair's "sprintpos" child and starts disabled until
        // SetSprintEnable(true).
        GameObject eft = mEffectFactory.GetEffect(eEffectType.Pair_Sprint, Vector3.zero);
        mSprintPos = mSpritePair.mRoot.FindScriptInChild<Transform>("sprintpos").gameObject;

        ToolsEx.SetGameObjectParent(eft, mSprintPos.transform);

        mSprintEft = new effectTray();
        mSprintEft.Create(eft);
        mSprintEft.Setenable(false);
    }

    private void InitMidAtk()
    {
        GameObject manEft = mEffectFactory.GetEffect(eEffectType.Pair_PincerHit, Vector3.zero);
        // The woman's effect is a copy of the man's factory effect; both start disabled under each
        // player's "midPos" child.
        GameObject womEft = (GameObject)Object.Instantiate(manEft);
        mManMidAtk = new effectTray();
        mWomMidAtk = new effectTray();

        mManMidAtk.Create(manEft);
        mWomMidAtk.Create(womEft);
        mManMidAtk.Setenable(false);
        mWomMidAtk.Setenable(false);

        GameObject manPos = mSpritePair.mManPlayer.mRoot.FindScriptInChild<Transform>("midPos").gameObject;
        ToolsEx.SetGameObjectParent(mManMidAtk.mRoot, manPos.transform);

        GameObject womanPos = mSpritePair.mWomanPlayer.mRoot.FindScriptInChild<Transform>("midPos").gameObject;
        ToolsEx.SetGameObjectParent(mWomMidAtk.mRoot, womanPos.transform);
    }


    private void InitEnergyBall()
    {
        mEnergyBallRoot = mEffectFactory.GetEffect(eEffectType.EnergyBall, Vector3.zero);
        GameObject Pos = mSpritePair.mRoot.FindScriptInChild<Transform>("EnergyPos").gameObject;
        // These three child names must exist under the factory's energy ball effect, or
        // .gameObject is read from a null lookup.
        GameObject eft_Defult = mEnergyBallRoot.FindScriptInChild<Transform>("eft_Defult").gameObject;
        GameObject eft_gEtEn = mEnergyBallRoot.FindScriptInChild<Transform>("eft_GetEn").gameObject;
        GameObject eft_breakOut = mEnergyBallRoot.FindScriptInChild<Transform>("eft_breakOut").gameObject;

        mEnergy_GetEn = new effectTray();
        mEnergy_BreakOut = new effectTray();
        mEnergy_Defult = new effectTray();

        mEnergy_Defult.Create(eft_Defult);
        mEnergy_GetEn.Create(eft_gEtEn);
        mEnergy_BreakOut.Create(eft_breakOut);
        mEnergy_Defult.Setenable(true);
        mEnergy_GetEn.Setenable(false);
        mEnergy_BreakOut.Setenable(false);


        ToolsEx.SetGameObjectParent(mEnergyBallRoot, Pos.transform);
        // Called last, after the trays are created, so the ball starts hidden with its get and
        // break-out effects reset.
        SetEnergyBallEnable(false);
    }

    //----------------框架部分----------
    //全局数据
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // Uses an "as" cast, so mSpritePair is null when the entity is not a SpritePair, and Init
        // would then fail.
        mSpritePair = mEntity as SpritePair;
        mEffectFactory = mGlobalData.mEftFactory;
    }
    
    public override void Destory()
    {
        base.Destory();
    }
    public override void Update()
    {
        base.Update();
    }
}

/// <summary>
/// Plain data holder with no logic of its own; nothing in EH_PairEffect uses it.
/// </summary>
public class ControlPos
{
    public GameObject mRoot;
    public SpritePlayer mFollowSprite;
    public int mDir;
    public float mMoveRange;
    public float mDynamicSpeed;
    public float mUDSpeed;
}
