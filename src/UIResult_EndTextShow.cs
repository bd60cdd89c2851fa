/*
 * Plays one of four banner texts on the result screen: revive, death while waiting to choose
 * revive, level finished, or loop-end congratulation. Each show hides all four, enables one, plays
 * its named animation on the event call, restarts every Animation under it and plays a sound. Any
 * animation event received afterwards broadcasts the end-text finish event. Init must run first so
 * the four children can be found by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResult_EndTextShow
{
    //当前对象
    protected MHGlobalData mGlodalData;
    protected MHGame mGame;
    protected MHUnit mUnit;
    protected MHMap mMap;
    protected AnimationEventCall mAnimationEventCall;
    public GameObject mParentRoot;
    
    protected GameObject TextShowEnd;
    protected GameObject TextShowRevive;
    protected GameObject TextShowCongratulation;
    protected GameObject TextShowFinish;
    protected const string AniTextFinish = "TextShowFinish";
    protected const string AniTextCongratulation = "TextShowCongratulation";
    protected const string AniTextEnd = "TextShowEnd";
    protected const string AniTextRevive = "Revive";

    public UIResult_EndTextShow()
    {
    }
    public void Init(GameObject _Root,AnimationEventCall _animationEvent)
    {
        mParentRoot = _Root;
        mAnimationEventCall = _animationEvent;
        mGlodalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();

        TextShowRevive = mParentRoot.FindScriptInChild<Transform>("TextShowRevive").gameObject;
        TextShowCongratulation = mParentRoot.FindScriptInChild<Transform>(AniTextCongratulation).gameObject;
        TextShowFinish = mParentRoot.FindScriptInChild<Transform>(AniTextFinish).gameObject;
        TextShowEnd = mParentRoot.FindScriptInChild<Transform>(AniTextEnd).gameObject;
    }
    /// <summary>
    /// Resets all four texts and rebinds the single event callback before each show.
    /// </summary>
    protected void ShowInit()
    {
        TextShowEnd.SetActive(false);
        TextShowCongratulation.SetActive(false);
        TextShowFinish.SetActive(false);
        TextShowRevive.SetActive(false);
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
    }
    //开始演示（复活）
    public void StartToShowReviveText()
    {
        ShowInit();
        TextShowRevive.SetActive(true);
        mAnimationEventCall.PlayAnimation(AniTextRevive);
        RePlayAnimation(TextShowRevive);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uirevive);
    }
    //开始演示（等待选择复活）
    public void StartToShowDeadText()
    {
        ShowInit();
        TextShowEnd.SetActive(true);
        mAnimationEventCall.PlayAnimation(AniTextEnd);
        RePlayAnimation(TextShowEnd);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uidead);
    }
    //开始演示（通过关卡）
    public void StartToShow() 
    {
        ShowInit();
        LevelLogicData _data = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData;
        // The loop-end level gets the congratulation text and sound; other levels get the finish
        // text.
        if (_data.mIsLoopEndLevel)
        {
            TextShowCongratulation.SetActive(true);
            mAnimationEventCall.PlayAnimation(AniTextCongratulation);
            RePlayAnimation(TextShowCongratulation);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uigoaera);
        }
        else
        {
            TextShowFinish.SetActive(true);
            mAnimationEventCall.PlayAnimation(AniTextFinish);
            RePlayAnimation(TextShowFinish);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uigolevel);
        }
    }
    //隐藏
    public void HideAll()
    {
        TextShowEnd.SetActive(false);
        TextShowCongratulation.SetActive(false);
        TextShowFinish.SetActive(false);
    }
    //动画事件
    public void AnimationEventCall(string _type, string _name)
    {
        // Broadcasts on any event, whatever its name or type.
        EventInterface.BroadCastEvent(new Event_UI_ResultEndFinish
        {
            mEndState = eGameResultUIState.EndText
        });
    }
    //删除自己
    public void Destory()
    {
        mParentRoot = null;
        TextShowEnd = null;
        TextShowFinish = null;
        TextShowCongratulation = null;
        mGlodalData = null;
        mGame = null;
        mUnit = null;
        mAnimationEventCall = null;
    }
    /// <summary>
    /// Restarts every Animation component under the root so that nested animations replay with each
    /// show.
    /// </summary>
    public void RePlayAnimation(GameObject _root)
    {
        List<Animation> _anis= _root.FindScriptInChilds<Animation>();
        for (int i = 0; i < _anis.Count; i++)
        {
            _anis[i].Play();
        }
    }
}
