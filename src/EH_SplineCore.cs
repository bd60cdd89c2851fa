/*
 * Runs a spline ride for the main player pair. A trigger-sparkle event calls StartToRun, which
 * moves the pair to the spline's first control point and starts three SplineControllers: one
 * carries the player, one drags a trail effect, and one leads the camera. Each Update advances two
 * ValueTweens that ramp the controllers' speeds, and keeps the trail, end effect and runner effect
 * in step with them. When the runner controller reaches the end, RunnerEndEvent hands the camera
 * back and returns a living pair to free movement.
 */
using UnityEngine;
using Ex = FluffyUnderware.Curvy.CurvySplineMoveEventArgs;
using FluffyUnderware.Curvy.Controllers;
using FluffyUnderware.Curvy;
using Mover = FluffyUnderware.Curvy.Controllers.SplineController;
using PigeonCoopToolkit.Effects.Trails;

public class EH_SplineCore : SpriteHandler
{
    public MHGlobalData mGlobalData;
    public MHCameraMove mCameraMove;
    public MHUnit mUnit;
    protected SpritePair mPair;
    protected EffectFactory mEffectFactory;

    protected bool mIsStart;        //是否开始
    protected CurvySpline mCurvySpline;
    protected SplineController mSplineControlRunner;
    protected SplineController mSplineControlShow;
    protected SplineController mSplineControlCamera;
    protected Trail mRunTrail;
    protected float mUVRoll;
    protected GameObject mEft_Start;

    protected GameObject mEft_End;
    protected GameObject mEft_Runner;
    protected ValueTween mVtTrail;
    protected ValueTween mVtRuner;
    protected bool mIsStartSpeedOver;
    //===============================================================
    //======================================
    /// <summary>
    /// 创建
    /// </summary>
    private void Create()
    {
        // Create needs children named MainSpline, RunerPlayer, RunerTrial and RunerCamera under
        // the entity root. The start and trail effects are placed at the first control point
        // before the ride begins.
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();
        mPair = mUnit.mainPlayer;

        mCurvySpline = mEntity.mRoot.FindScriptInChild<CurvySpline>("MainSpline");
        mSplineControlRunner = mEntity.mRoot.FindScriptInChild<Mover>("RunerPlayer");
        mSplineControlShow = mEntity.mRoot.FindScriptInChild<Mover>("RunerTrial");
        mSplineControlCamera = mEntity.mRoot.FindScriptInChild<Mover>("RunerCamera");
        mEffectFactory = mGlobalData.mEftFactory;
        CurvySplineSegment splineSeg = mCurvySpline.ControlPoints[0];

        mEft_Start = mEffectFactory.GetEffect(eEffectType.Spline_Start);
        mEft_Start.SetGameObjectParent(mEntity.mRoot.transform);
        mEft_Start.transform.position = splineSeg.transform.position;

        GameObject effect = mEffectFactory.GetEffect(eEffectType.Spline_Trail);
        mRunTrail = effect.GetComponent<Trail>();
        mRunTrail.Emit = true;
        mRunTrail.gameObject.SetGameObjectParent(mSplineControlShow.gameObject.transform);
        mRunTrail.transform.position = splineSeg.transform.position;
        mIsStart = false;
        mSplineControlRunner.OnEndReached.AddListener(RunnerEndEvent);
        mVtTrail = new ValueTween();
        mVtRuner = new ValueTween();
    }

    /// <summary>
    /// 开始跑动
    /// </summary>
    protected void StartToRun()
    {

        CurvySplineSegment splineSeg = mCurvySpline.ControlPoints[0];
        PlayDispearEffect();
        Vector3 startPos = mCurvySpline.InterpolateFast(0);
        // The pair is snapped to the first control point and synced before the controllers start,
        // so the ride begins where the trail and start effect already sit.
        mPair.mRoot.transform.position = splineSeg.transform.position;
        mPair.mStateMachine.StartToNormalFly();
        mPair.mPairMotion.SynchPlayerLocaltion();

        // These are the starting speeds before the tweens take over. The trail controller starts
        // still, and the camera starts at 50, the same value the runner tween begins from.
        mSplineControlShow.Speed = 0;
        mSplineControlCamera.Speed = 50f;
        mSplineControlRunner.Play();
        mSplineControlShow.Play();
        mSplineControlCamera.Play();

        mCameraMove.SetMoveFollow(mSplineControlCamera.gameObject);
        mPair.mPairMove.StartToLineMove(mSplineControlRunner, mSplineControlCamera);
        mPair.mPairMove.SetSpeed(SpeedData.mSplineSpeed);
        mIsStart = true;
        mUVRoll = 0;

        mEft_End = mEffectFactory.GetEffect(eEffectType.Spline_End);
        mEft_End.SetGameObjectParent(mEntity.mRoot.transform);
        mEft_End.transform.position = splineSeg.transform.position;

        mEft_Runner = mEffectFactory.GetEffect(eEffectType.Spline_RunLine);
        mEft_Runner.SetGameObjectParent(mEntity.mRoot.transform);
        ToolsEx.SetObjParticleSystemEnable(false, mEft_Start);

        // Trail speed ramps linearly from 0 to 1500 over a duration of 2, and runner and camera
        // speed from 50 to SpeedData.mSplineSpeed over 1. The tweens advance only while
        // UpdateRunTrail calls them.
        mVtTrail.Start(0, 1500f, 2, UpdateTrailSpeedUp, EaseType.linear);
        mVtRuner.Start(50, SpeedData.mSplineSpeed, 1, UpdateRunerSpeedUp, EaseType.linear);
        mIsStartSpeedOver = false;
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_inspline);
    }

    protected void PlayDispearEffect()
    {
        // The effect from the factory and an instantiated copy mark both players' positions as
        // they enter the spline.
        Vector3 manPos = mPair.mWomanPlayer.mRoot.transform.position;
        Vector3 womanPos = mPair.mManPlayer.mRoot.transform.position;
        GameObject disappear = mEffectFactory.GetEffect(eEffectType.Spline_JumpIn);
        GameObject disappear2 = GameObject.Instantiate(disappear) as GameObject;
        disappear.transform.position = manPos;
        disappear2.transform.position = womanPos;

    }

    protected void RunnerEndEvent(Ex _args)
    {
        // The camera stops following the camera controller and the pair drops to normal run speed.
        // The runner effect's particles are turned off whether or not the pair is alive.
        mCameraMove.SetMoveSelf();
        mPair.mPairMove.SetSpeed(SpeedData.mNormalRunSpeed);
        ToolsEx.SetObjParticleSystemEnable(false, mEft_Runner);

        // A dead pair keeps its state. Only a living pair is put back into normal flight and free
        // movement, with its rotation reset.
        if (!mPair.mIsDead)
        {
            mPair.mStateMachine.StartToNormalFly();
            mPair.mPairMotion.SynchPlayerLocaltion();
            mPair.mPairMove.StartToFreeMove();
            mPair.mPairMove.ResetRotate();
        }
    }

    protected void UpdateTrailSpeedUp(float _value, bool isDone)
    {
        mSplineControlShow.Speed = _value;
    }

    protected void UpdateRunerSpeedUp(float _value, bool isDone)
    {
        mSplineControlCamera.Speed = _value;
        mSplineControlRunner.Speed = _value;

        // isDone marks the end of the ramp. From then on UpdateRunTrail may override the runner
        // speed.
        if (isDone)
        {
            mIsStartSpeedOver = true;
        }
    }

    /// <summary>
    /// 更新轨迹
    /// </summary>
    protected void UpdateRunTrail()
    {
        // Nothing moves before StartToRun sets mIsStart, which also ensures that mEft_End and
        // mEft_Runner exist.
        if (mIsStart == true)
        {
            mEft_End.transform.position = mSplineControlShow.transform.position;
            // Scrolls the trail texture by 4 UV units per second, which is about -0.067 per frame
            // at 60 frames per second.
            mUVRoll -= TimeMgr.deltaTime * 4;
            Material mat = mRunTrail.TrailData.TrailMaterial;
            mat.mainTextureOffset = new Vector2(mUVRoll, 0);
            mEft_Runner.transform.position = mPair.mRoot.transform.position;
            mEft_Runner.transform.localRotation = mPair.mRoot.transform.localRotation;

            if (mPair.mPairMove.IsBlock == false && mIsStartSpeedOver)
            {
                // If the runner has fallen behind the camera along the spline, it runs at 1.65
                // times spline speed (a spline speed of 1000 becomes 1650) until it catches up;
                // otherwise it returns to the base speed. This is skipped while the pair is
                // blocked or the start ramp is still running.
                if (mSplineControlRunner.RelativePosition < mSplineControlCamera.RelativePosition)
                {
                    mSplineControlRunner.Speed = SpeedData.mSplineSpeed * 1.65f;
                }
                else
                {
                    mSplineControlRunner.Speed = SpeedData.mSplineSpeed;
                }
            }

            mVtTrail.Update();
            mVtRuner.Update();
        }
    }

    //================================================
    [EventMethod(Event_Sprite_TriggerSparkle.TYPE)]
    protected void TriggerEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        StartToRun();
    }



    //注册
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        Create();
    }
    //注销
    public override void Destory()
    {
        base.Destory();
        // The controllers are stopped before their references are dropped, so they no longer move
        // after teardown.
        mSplineControlRunner.Stop();
        mSplineControlShow.Stop();
        mSplineControlCamera.Stop();

        mSplineControlRunner = null;
        mSplineControlShow = null;
        mSplineControlCamera = null;

        mCurvySpline.Destroy();
        mCurvySpline = null;
        mRunTrail = null;
        mEft_Runner = null;
        mEft_Start = null;
        mEft_End = null;
        mVtTrail = null;

    }

    //更新
    public override void Update()
    {
        base.Update();
        UpdateRunTrail();
    }

}
