/*
 * Drives the end-of-level gold box through states 0 to 3. CreateEnd reads the last level's data,
 * scores it with either the boss or the normal evaluation and shows the matching letter. A
 * hit-trigger-sparkle event starts a horizontal move. When that move ends, the box plays its dead
 * animation, spawns flying rewards and starts a timer of 3; when the timer ends, a second move
 * toward the screen width begins, and the end of that move broadcasts the end-box-over event.
 * Update must keep ticking the timer for this sequence to continue.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 金箱子
/// </summary>
public class EH_Item_EndBox : SpriteHandler
{
    protected SpriteUnit mSelfUnit;
    protected GLP_GeneralHandler mGeneralHander;
    /// <summary>
    ///0：等待中， 1：剧情2中， 2：加分， 3：等待结束
    /// </summary>
    protected int mState;
    protected EH_2DBossMove mBossMove;
    protected TimeTick mTimetick;
    protected GameObject mLetterRoot;
    protected GameObject mEft_Trail;
    protected GameObject mEft_open;

    /// <summary>
    /// 关卡评价
    /// </summary>
    protected int mLevelScore;
    /// <summary>
    /// Boss关卡
    /// </summary>
    protected bool mIsBossMode;

    /// <summary>
    /// 触发
    /// </summary>
    /// <param name="_trigger"></param>
    [EventMethod]
    protected void TriggerSparkleEvent(Event_Sprite_HitTriggerSparkle _trigger)
    {
        if (mState == 0)
        {
            // Moves by 0.275 of the screen width over 3, for example 528 on a screen 1920 wide.
            float tempMoveLength = DisplayTool.mScreenWidth * 0.5f * 0.55f;
            mBossMove.XMoveToPosByTime(tempMoveLength, 3, EaseType.easeInOutCubic);
            mState = 1;
        }
    }
    /// <summary>
    /// X向移动结束事件
    /// </summary>
    /// <param name="_event"></param>
    [EventMethod]
    protected void XMoveEndEvent(Event_BOSS_XMoveEnd _event)
    {
        // The same move-end event is used twice: in state 1 it opens the box, and in state 3 it
        // finishes. In states 0 and 2 it is ignored.
        if (mState == 1)
        {
            mSelfUnit.mAnimator.PlayAnimationFade(eAnimationState.dead);
            mTimetick.Init(3f, TimeEndEvent, 1, false);
            mTimetick.Start();
            mState = 2;
            CreateAntiqueData();
            mEft_Trail.SetActive(false);
            mEft_open.SetActive(true);
            ToolsEx.SetObjParticleSystemEnable(true, mEft_open);
        }
        else if (mState == 3)
        {
            Event_Game_EndBoxOver tempover = new Event_Game_EndBoxOver();
            EventInterface.BroadCastEvent(tempover);
        }

    }
    /// <summary>
    /// 创建古董数据
    /// </summary>
    protected void CreateAntiqueData()
    {
        // Boss levels multiply the reward's crystals by ten (for example, 5 becomes 50) before the
        // items fly out from the box position.
        RewardReturn tempbackdata = mGeneralHander.mValueAssist.GetRewardFromEndBox(mLevelScore, mIsBossMode);
        if (mIsBossMode)
        {
            tempbackdata.mCrystal *= 10;
        }
        MHGlobalData tempglobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        tempglobal.mFlyItemSystem.CreateByRewardReturn(tempbackdata, mSelfUnit.mRoot.transform.position, true, true, true, true);
    }
    /// <summary>
    /// 动画移动结束
    /// </summary>
    /// <param name="_tt"></param>
    protected void TimeEndEvent(TimeTick _tt)
    {
        // Only an opened box (state 2) starts the exit move, which targets the full screen width
        // over 2.
        if (mState == 2)
        {
            float tempMoveLength = DisplayTool.mScreenWidth;
            mBossMove.XMoveToPosByTime(tempMoveLength, 2, EaseType.easeOutCubic);
            mState = 3;
        }
    }

    #region SpriteHandler中的接口继承
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mSelfUnit = _root as SpriteUnit;
        mState = 0;
        // Register must run before CreateEnd and Update, which use the unit, the timer and the
        // general handler set here.
        mTimetick = new TimeTick();
        mLetterRoot = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "LetterRoot").gameObject;

        MHGame tempgame = ToolInterface.GetMoudleHandler<MHGame>();
        mGeneralHander = tempgame.mGLP_General;
        mIsBossMode = false;
        mEft_Trail = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "Eft_Trail").gameObject;
        mEft_open = ToolsEx.FindScriptInChild<Transform>(mSelfUnit.mRoot, "Eft_open").gameObject;
        mEft_open.SetActive(false);
    }
    /// <summary>
    /// 设置字母
    /// </summary>
    /// <param name="_later"></param>
    public void SetLetter(int _later)
    {

        // Letters are looked up under the active child of LetterSwitch. The index picks from C, B,
        // A, S in that order, so 0 shows C and 3 shows S; any value outside 0 to 3 throws.
        LanguageSwitch tempSwitch = ToolsEx.FindScriptInChild<LanguageSwitch>(mSelfUnit.mRoot, "LetterSwitch");
        GameObject tempObj = tempSwitch.GetActiveObj();

        List<GameObject> tempnames = new List<GameObject>();
        tempnames.Add(ToolsEx.FindScriptInChild<Transform>(tempObj, "LetterC").gameObject);
        tempnames.Add(ToolsEx.FindScriptInChild<Transform>(tempObj, "LetterB").gameObject);
        tempnames.Add(ToolsEx.FindScriptInChild<Transform>(tempObj, "LetterA").gameObject);
        tempnames.Add(ToolsEx.FindScriptInChild<Transform>(tempObj, "LetterS").gameObject);

        for (int i = 0; i < tempnames.Count; i++)
        {
            tempnames[i].SetActive(false);
        }
        tempnames[_later].SetActive(true);
    }


    public override void CreateEnd()
    {
        mBossMove = mSelfUnit.GetEntityHandler<EH_2DBossMove>();

        int tempcount = mGeneralHander.mGameRunData.mLevelCreateData.Count;
        // With no level data it logs an error and returns, so the score stays 0 and no letter is
        // set.
        if (tempcount <= 0)
        {
            Debug.LogError("出现问题，上一关的数据为空");
            return;
        }
        LevelLogicData tempdata = mGeneralHander.mGameRunData.mLevelCreateData[tempcount - 1];
        if (tempdata.mLevelSectionType == eLevelSectionType.BossMode)
        {
            mLevelScore = mGeneralHander.mValueAssist.GetBossLevelEndEvaluate();
            mIsBossMode = true;
        }
        else
        {
            mLevelScore = mGeneralHander.mValueAssist.GetLevelEndEvaluate();
        }
        // The score is written back into that level's statistics before the letter is shown.
        tempdata.mStatisticsData.mLevelScore = mLevelScore;
        SetLetter(mLevelScore);
    }
    public override void Destory()
    {
        mSelfUnit = null;
        mTimetick.Destory();
        mTimetick = null;
    }
    public override void Update()
    {
        // There is no null check here; Register must create the timer first.
        mTimetick.Update();
    }
    #endregion
}
