/*
 * Switches the visual effects attached to a sprite on and off. mWater and the police head light
 * are switched by activating their GameObjects. mEye, mRangeEft and mxuanyun are switched by
 * playing or stopping each ParticleSystem that ToolsEx.FindScriptInChilds returns for them, and
 * those setters return quietly when their object is null. Update ticks the blink timer only while
 * mIsBlink is set. TimeEndCallBack flips mBlinkState on each tick, and on the last tick it ends
 * the blink and restores the sprite colour to white when mIsAppleColor is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效控制器
/// </summary>
public class EH_Effect : SpriteHandler
{
    private MHGlobalData mGlobalData;
    public GameObject mWater;
    private GameObject mSprintSmoke;
    private GameObject mEye;
    public GameObject mRangeEft;
    #region 眼睛闪烁
    private bool mIsBlink;
    private TimeTick mBlinkTick;
    private bool mBlinkState;
    /// <summary>
    /// 用来控制透明隐藏
    /// </summary>
    private tk2dSprite m2DSprite;
    /// <summary>
    /// 是否为棱角色
    /// </summary>
    private bool mIsAppleColor;
    #endregion

    private GameObject mPoliceHeadLight;

    private GameObject mxuanyun;
    public EH_Effect()
    {

    }

    /// <summary>
    /// 控制水流
    /// </summary>
    /// <param name="isShow"></param>
    public void SetWaterEffect(bool isShow)
    {

        // Unlike the other setters, mWater is not null-checked, so it must be assigned before this
        // is called.
        mWater.SetActive(isShow);
    }

    /// <summary>
    /// 喷烟
    /// </summary>
    /// <param name="isShow"></param>
    public void SetSmokeEffect(bool isShow)
    {
    }

    public void SetEyeEffect(bool isShow)
    {
        if (mEye == null)
        {
            return;
        }
        SetParticleSystemPlay(mEye, isShow);
    }

    /// <summary>
    /// 控制冲刺范围特效
    /// </summary>
    /// <param name="isShow"></param>
    public void SetRangeEffect(bool isShow)
    {
        if (mRangeEft == null)
        {
            return;
        }
        SetParticleSystemPlay(mRangeEft, isShow);
    }


    public void SetXuanYunEffect(bool isShow)
    {
        if (mxuanyun == null)
        {
            return;
        }
        SetParticleSystemPlay(mxuanyun, isShow);
    }

    public void SetSprintSmoke(bool isShow)
    {
        if(mSprintSmoke == null)
        {
            return;
        }
    }


    /// <summary>
    /// 控制警方的头灯
    /// </summary>
    public void SetPoliceHeadLight(bool isShow)
    {
        if (mPoliceHeadLight == null)
        {
            return;
        }
        mPoliceHeadLight.SetActive(isShow);
        // Hiding the head light destroys it and clears the field. Once hidden it cannot be shown
        // again, and later calls return at the null check.
        if (isShow == false)
        {
            GameObject.Destroy(mPoliceHeadLight);
            mPoliceHeadLight = null;
        }
    }

    #region 特效
    private void SetTrailRenderPlay(GameObject _root, bool _isPlay, float _time)
    {
        List<TrailRenderer> __list = ToolsEx.FindScriptInChilds<TrailRenderer>(_root);
        for (int _ind = 0; _ind < __list.Count; _ind++)
        {
            TrailRenderer _tra = __list[_ind];
            if (_isPlay)
            {
                _tra.time = _time;
            }
            else
            {
                _tra.time = 0;
            }
        }
    }

    private void SetParticleSystemPlay(GameObject _root, bool _isPlay)
    {
        // The list is fetched again on every call, and each returned system is started or stopped
        // together.
        List<ParticleSystem> __list = ToolsEx.FindScriptInChilds<ParticleSystem>(_root);
        for (int _ind = 0; _ind < __list.Count; _ind++)
        {
            ParticleSystem _par = __list[_ind];
            if (_isPlay)
            {
                _par.Play();
            }
            else
            {
                _par.Stop();
            }
        }
    }
    #endregion

    public void StartBlink(float _Alltime, float _preTime, bool _appleColor)
    {
    }

    private void TimeEndCallBack(TimeTick _tt)
    {
        // A count of zero is treated as the final tick: blinking stops and mBlinkState is left
        // true, so the sprite ends in its visible state.
        if (_tt.count == 0)
        {
            mIsBlink = false;
            mBlinkState = true;
            if (mIsAppleColor)
            {

                m2DSprite.color = Color.white;
            }
        }
        else
        {
            // Every other tick flips the state, so two ticks make one on-off cycle.
            mBlinkState = !mBlinkState;
        }
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
       

        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
    }

    public override void Destory()
    {
        base.Destory();

        // This does the same cleanup as SetPoliceHeadLight(false), so the light does not outlive
        // the entity.
        if (mPoliceHeadLight != null)
        {
            GameObject.Destroy(mPoliceHeadLight);
            mPoliceHeadLight = null;
        }
    }

    public override void Update()
    {
        base.Update();
        if (mIsBlink)
        {
            // mBlinkTick can still be null while mIsBlink is set, so it is checked before ticking.
            if (mBlinkTick != null)
            {

                mBlinkTick.Update();
            }
        }
    }
}
