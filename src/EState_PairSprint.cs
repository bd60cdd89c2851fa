/*
 * Runs the pair's energy-draining sprint. Enter switches motion, animation, move speed, camera
 * speed, anchor and zoom to sprint settings. It also enables the sprint effect and energy cost,
 * registers for global events, loops a sprint sound and shows the energy ring, and Exit reverses
 * each of these. Each Update keeps the sprint marker centred between the two followed sprites and
 * refreshes the ring from the remaining energy. An energy-out event ends the sprint by asking for
 * normal flight.
 */
using UnityEngine;
public class EState_PairSprint : SpriteStateBase 
{
    protected float mOrgSpeed;
    protected float mSpriteSpeed;
    protected MHCameraMove mCameraMove;
    public EH_PairMotion mPairMotion;
    public EH_PairMove mPairMove;
    public EH_PairEffect mPairEft;
    protected PairData mPairdata;
    protected GameObject mSprintPos;
    protected Vector3 mOrgSprintPos;
    protected Transform mOrgTrans;
    protected SpritePair mSprPair;
    protected AudioMono mSprintAudio;
    protected GameObject mEnergyCyc;
    protected GameObject mRunRing;
    protected GameObject mRunAlream;
    protected Renderer mTimeRingReder;
    public EState_PairSprint(){}
    protected void SetTimeRingScale(float _time)
    {
        // Reading Renderer.material gives this renderer its own material instance, so the _Alpha
        // change affects only this ring.
        Material material = mTimeRingReder.material;
        material.SetFloat("_Alpha", _time);
    }
    protected void UpdateEnergy()
    {
        // This is the share of energy left. For example, 30 of 100 gives 0.3, so the alarm stays
        // off and the ring alpha becomes 0.7; below 0.2 the alarm layer shows.
        float _per = mPairdata.mEnergy / mPairdata.mEnergyMax;
        if (_per < 0.2f)
        {
            mRunAlream.SetActive(true);
        }
        else
        {
            mRunAlream.SetActive(false);
        }
        _per = 1 - _per;
        SetTimeRingScale(_per);
    }
    public override void Create(SpriteBase _entity)
    {
        base.Create(_entity);
        mPairMotion = _entity.GetEntityHandler<EH_PairMotion>();
        mPairMove = _entity.GetEntityHandler<EH_PairMove>();
        mPairEft = _entity.GetEntityHandler<EH_PairEffect>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mSprPair = _entity as SpritePair;
        mSprintPos = mPairEft.mSprintPos;
        // The marker's starting local position is kept so Exit can put it back after Update has
        // moved it.
        mOrgSprintPos = mSprintPos.transform.localPosition;
        mOrgTrans = mSprintPos.transform.parent;

        mEnergyCyc = mPairEft.GetEnergyCycRoot();
        mRunRing = ToolsEx.FindScriptInChild<Transform>(mEnergyCyc, "RunRing").gameObject;
        mRunAlream = ToolsEx.FindScriptInChild<Transform>(mEnergyCyc, "AlarmLayer").gameObject;
        mRunAlream.SetActive(false);
        mTimeRingReder = mRunRing.GetComponent<Renderer>();
        MHUnit mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mPairdata = mUnit.mainPlayer.mPairData;
    }

    public override bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    public override void Enter()
    {
        mPairMotion.ChangeState(ePairMoveType.sprint, null);
        mPairMotion.PlayAnimation(eAnimationState.sprint);
        mPairMove.SetAngleGrade(1);
        mCameraMove.SetSpriteSpeed();
        // On a spline the pair uses the fixed sprint spline speed; otherwise it matches the camera
        // speed, which is read after SetSpriteSpeed has changed it.
        if (mPairMove.moveState == ePairMoveState.Spline)
        {
            mPairMove.SetSpeed(SpeedData.mSplineSpriteSpeed);    
        }
        else
        {
            mPairMove.SetSpeed(mCameraMove.Speed);
        }
        
        mCameraMove.SetCameraAnchor(true);
        mCameraMove.SetZoomTarget(1.05f);
        mPairEft.SetSprintEnable(true);
        mSprPair.mPairData.SetEnergyCost(true);
        
        // Registering here and unregistering in Exit means EnergyOut is only received while the
        // sprint is active.
        EventInterface.RegistEventListener(this);
        
        mSprintAudio = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_sprint, true);
        mEnergyCyc.SetActive(true);
    }

    public override void Exit()
    {
        mPairMove.SetAngleGrade(0);
        mCameraMove.SetNormalSpeed();
        // This mirrors Enter, and the camera is already back to normal speed before its Speed is
        // read.
        if (mPairMove.moveState == ePairMoveState.Spline)
        {
            mPairMove.SetSpeed(SpeedData.mSplineSpeed);
        }
        else
        {
            mPairMove.SetSpeed(mCameraMove.Speed);
        }
        mCameraMove.SetCameraAnchor(false);
        mCameraMove.SetZoomTarget(1);
        mPairEft.SetSprintEnable(false);
        mSprintPos.transform.localPosition = mOrgSprintPos;
        mSprPair.mPairData.SetEnergyCost(false);
        EventInterface.UnRegistEventListener(this);

       // The null check covers the case where no sound handle was kept from Enter.
       if (mSprintAudio != null)
       {
           mSprintAudio.Stop();
       }
        mSprintAudio = null;
       mEnergyCyc.SetActive(false);
    }

    [EventMethod(EventOrder.eEvt_Normal)]
    protected void EnergyOut(Event_PairState_EnergyOut _energyOut)
    {
        Event_PairState_SwitchState evt = new Event_PairState_SwitchState();
        evt.mChangeState = ePairState.normalfly;
        mSprite.BroadCastEvent(evt);
    }
    public override void Update()
    {
        Vector3 pos1 = mPairMotion.mControl1.mFollowSprite.mRoot.transform.position;
        Vector3 pos2 = mPairMotion.mControl2.mFollowSprite.mRoot.transform.position;
        Vector3 midpos =(pos1+pos2)*0.5f;

        Vector3 sprintPos = mSprintPos.transform.position;
        // Only x and y follow the midpoint; the marker keeps its own z.
        sprintPos.x = midpos.x;       
        sprintPos.y = midpos.y;
        mSprintPos.transform.position = sprintPos;

        UpdateEnergy();
    }
}
