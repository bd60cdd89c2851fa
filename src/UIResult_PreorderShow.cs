/*
 * Shows the pre-level preview panel. It picks the boss or normal variant, and for normal levels a
 * guide or start label. It fills the difficulty and bonus text, then plays the preview animation
 * and sound. Any animation event then hides the panel and broadcasts the preorder finish event.
 * Init must run first so the text meshes and switches can be found by name.
 */
using UnityEngine;

public class UIResult_PreorderShow
{
    //当前对象
    protected MHGlobalData mGlodalData;
    protected MHGame mGame;
    protected GLP_GeneralHandler mGeneral;
    protected MHMap mMap;
    protected AnimationEventCall mAnimationEventCall;

    protected GameObject mNormalTextRoot;
    protected GameObject mBOSSText;
    protected GameObject mEffectBOSS;
    protected GameObject mStartShowText;
    protected GameObject mGuideShowText;

    public GameObject mPreorderRoot = null;     //预告root
    protected tk2dTextMesh mLoopText = null;     //遍数显示
    protected tk2dTextMesh mLevelText = null;     //关卡显示
    protected tk2dTextMesh mDifText = null;      //难度显示
    protected tk2dTextMesh mBounesText = null;   //奖金显示
    protected const string AniPreorder = "PreorderRoot";

    public UIResult_PreorderShow()
    {
    }
    public void Init(GameObject _Root, AnimationEventCall _animationEvent)
    {
        mPreorderRoot = _Root;
        mAnimationEventCall = _animationEvent;
        mGlodalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mGeneral = mGame.mGLP_General;
        mMap = ToolInterface.GetMoudleHandler<MHMap>();

        mLoopText = mPreorderRoot.FindScriptInChild<tk2dTextMesh>("LoopText");
        mLevelText = mPreorderRoot.FindScriptInChild<tk2dTextMesh>("LevelText");
        mDifText = mPreorderRoot.FindScriptInChild<tk2dTextMesh>("DifText");
        mBounesText = mPreorderRoot.FindScriptInChild<tk2dTextMesh>("BounesText");
        mNormalTextRoot = mPreorderRoot.FindScriptInChild<Transform>("NormalTextRoot").gameObject;
        mBOSSText = mPreorderRoot.FindScriptInChild<Transform>("BossSwitch").gameObject;
        mEffectBOSS = mPreorderRoot.FindScriptInChild<Transform>("EffectBOSS").gameObject;
        mStartShowText = mPreorderRoot.FindScriptInChild<Transform>("StartSwitch").gameObject;
        mGuideShowText = mPreorderRoot.FindScriptInChild<Transform>("GuideSwitch").gameObject;
    }
    //开始显示
    public void StartToShow()
    {
        LevelLogicData _data = mMap.SecrtionMgr.mLevelDataMgr.RunCreateData;
        // The normal text root is hidden on every show, whatever the mode.
        mNormalTextRoot.SetActive(false);
        if (_data.mLevelSectionType == eLevelSectionType.BossMode)
        {
            mBOSSText.SetActive(true);
            mEffectBOSS.SetActive(true);
            // In boss mode the guide switch is not touched.
            mStartShowText.SetActive(false);
        }
        else
        {
            mBOSSText.SetActive(false);
            mEffectBOSS.SetActive(false);
            // The guide label is shown in single-guide mode or when the new-guide index is
            // positive; otherwise the start label is shown.
            if (mGlodalData.mLevelPreData.mGuideMode == eGuideType.Single || mGlodalData.mLevelPreData.mNewGuideIndex > 0)
            {
                mGuideShowText.SetActive(true);
                mStartShowText.SetActive(false);
            }
            else
            {
                mGuideShowText.SetActive(false);
                mStartShowText.SetActive(true);
            }
        }
        mDifText.text = mMap.SecrtionMgr.mLevelDataMgr.runDifficult + "";
        // Two decimal places; for example, 1.5 shows as "1.50".
        mBounesText.text = mGeneral.mGameRunData.mBonuses.ToString("f2");
        mPreorderRoot.gameObject.SetActive(true);
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
        mAnimationEventCall.PlayAnimation(AniPreorder);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uistartfly);
    }
    //动画事件
    public void AnimationEventCall(string _type, string _name)
    {
        // Any event name ends the panel.
        mPreorderRoot.gameObject.SetActive(false);
        EventInterface.BroadCastEvent(new Event_UI_ResultEndFinish
        {
            mEndState = eGameResultUIState.Preorder
        });
    }
    /// <summary>
    /// Does nothing; cached references are kept.
    /// </summary>
    public void Destory()
    {
    }
}
