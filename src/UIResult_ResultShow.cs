/*
 * Runs the mission part of the result screen. Init finds the child objects and hooks up three
 * buttons. StartToShow builds up to four mission rows from a hidden template and fills them from
 * the level's mission list. It then plays a begin animation chosen by the state argument and shows
 * the matching buttons. The animation component calls back into AnimationEventCall, which routes
 * by clip name: begin clips check missions and report scores, and end clips broadcast events that
 * leave the screen. Init must run before StartToShow, and StartToShow must run before any button
 * or animation event, because it installs the callback and sets mState and mIsGuideMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResult_ResultShow
{
    protected MHGlobalData mGlodalData;

    protected MHGame mGame;

    protected MHUnit mUnit;

    protected GLP_GeneralHandler mGeneral;

    protected AnimationEventCall mAnimationEventCall;

    public GameObject mResultRoot;

    protected GameObject mMissionTemp;

    /// <summary>
    /// Filled once by CreateStele and then reused, so each row's completion flag carries over
    /// between shows.
    /// </summary>
    protected List<UI_MissionStele> mMissionSteleList;

    protected tk2dUIItem mEndBtn;

    protected tk2dUIItem mContiueBtn;

    protected tk2dUIItem mGuideBtn;

    /// <summary>
    /// Zero selects the "renwu_begin"/"renwu_end" flow with the end button. Any other value selects
    /// the single-clip flow.
    /// </summary>
    protected int mState = 0;

    /// <summary>
    /// True when the last generated level has a guide number. This decides whether the single flow
    /// waits for the guide button or closes itself on a timer.
    /// </summary>
    protected bool mIsGuideMode = false;

    protected const string AniNameBegin = "renwu_begin";

    protected const string AniNameEnd = "renwu_end";

    protected const string AniNameBeginSingle = "renwu_begin_single";

    protected const string AniNameEndSingle = "renwu_end_single";



    /// <summary>
    /// Must run before StartToShow. The mission template is hidden here so that only its clones
    /// appear as rows.
    /// </summary>
    public void Init( GameObject _Root , AnimationEventCall _animationEvent )
    {
        mResultRoot = _Root;
        mAnimationEventCall = _animationEvent;
        mGlodalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mGeneral = mGame.mGLP_General;
        mMissionTemp = mResultRoot.FindScriptInChild<Transform>("MissionUI").gameObject;
        mMissionTemp.SetActive( false );
        mMissionSteleList = new List<UI_MissionStele>();
        mEndBtn = mResultRoot.FindScriptInChild<tk2dUIItem>("EndBtn");
        // All three buttons play the same end clip. The end and guide buttons store 0 in
        // mIsReviveReturn, and the next button stores 1.
        mEndBtn.OnClick += BtnGameEndEvent;

        mContiueBtn = mResultRoot.FindScriptInChild<tk2dUIItem>("NextBtn");
        mContiueBtn.OnClick += BtnGameReviveEvent;

        mGuideBtn = mResultRoot.FindScriptInChild<tk2dUIItem>("GuideBtn");
        mGuideBtn.OnClick += BtnGuideEndEvent;

        mMissionSteleList = new List<UI_MissionStele>();
    }

    /// <summary>
    /// Builds four rows under the template's parent, spaced 150 apart downward at y = 0, -150, -300
    /// and -450. The count guard makes later calls return at once, so the rows are created only on
    /// the first show.
    /// </summary>
    protected void CreateStele()
    {
        float space = 150;

        float thisY = 0;

        if( mMissionSteleList.Count >= 4 )
        {
            return;
        }

        for( int i = 0 ; i < 4 ; i++ )
        {
            UI_MissionStele thisStele = new UI_MissionStele();
            GameObject thisGo = GameObject.Instantiate( mMissionTemp ) as GameObject;

            thisGo.SetActive( true );
            thisGo.SetGameObjectParent( mMissionTemp.transform.parent );
            thisGo.transform.localPosition = new Vector3( 0 , thisY , 0 );
            thisStele.Init( thisGo );
            thisY -= space;
            mMissionSteleList.Add( thisStele );
        }
    }

    /// <summary>
    /// Pairs mission i with row i. With more than four missions, the extra ones are skipped. With
    /// fewer, the rows after the last mission are left as they are. A row already marked complete
    /// replays its completion effect instead of taking the new mission.
    /// </summary>
    protected void SetUpConfig()
    {
        List<MissionTray> thisMissionList = mGlodalData.mLevelPreData.mMissions;

        for( int i = 0 ; i < thisMissionList.Count ; i++ )
        {
            if( i > mMissionSteleList.Count - 1 )
            {
                break;
            }
            if( mMissionSteleList[i].mIsCompleted == false )
            {
                mMissionSteleList[i].SetUpChest( thisMissionList[i] );
                mMissionSteleList[i].SetActive( true );
            }
            else
            {
                mMissionSteleList[i].PlayCompelete();
            }
        }
    }

    /// <summary>
    /// Called when a begin clip finishes. Each row that holds a mission and is not yet complete is
    /// tested against the run data. Every row tested gets UpdateData, whether it passed or not.
    /// </summary>
    protected void StartToCheckMission()
    {
        bool isGetBounes = false;

        for( int i = 0 ; i < mMissionSteleList.Count ; i++ )
        {
            UI_MissionStele thisSt = mMissionSteleList[i];

            if( thisSt.mMissionTray != null && thisSt.mIsCompleted == false )
            {
                bool isComplete = MissionFactory.HandlMissionComplete( mGeneral.mGameRunData , thisSt.mMissionTray );//完成条件

                if( isComplete == true )
                {
                    // The row is marked complete only when a reward was actually granted. A passed
                    // condition with no reward leaves the row open for the next check.
                    if(  HandleMissionLogicCpmplete( thisSt ) == true )
                    {
                        thisSt.mIsCompleted = true;
                        isGetBounes = true;
                    }

                    Config_Mission thisConfig = thisSt.mMissionTray.mConfig;

                    // Only main type 0 reports an achievement, and only for achieve values 1 to 3.
                    // Other values report nothing.
                    if( thisConfig.maintype == 0 )
                    {
                        switch( thisConfig.achieve)
                        {
                            case 1:
                            {
                                GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievementarea1.ToString() , 100 );
                                break;
                            }
                            case 2:
                            {
                                GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievementarea2.ToString() , 100 );
                                break;
                            }
                            case 3:
                            {
                                GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievementarea3.ToString() , 100 );
                                break;
                            }
                        }
                    }
                    
                }
                
                thisSt.UpdateData();
            }
        }

        // The sound plays once, however many missions completed in this pass.
        if( isGetBounes == true )
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.g_uimissiondone, false );
        }

        // With zero sun badges, the end-score effect and the gold ranking report are both skipped.
        if( mGeneral.mGameRunData.mSunBadge > 0 )
        {
            MHUIMgr thisHandler = ToolInterface.GetMoudleHandler<MHUIMgr>();
            UI_Game_ResultEnd thisUi = thisHandler.GetUI( eUIType.Game_Result ) as UI_Game_ResultEnd;
            thisUi.PlayEndScoreEffect();
            GameCenterManager.GetInstance().ReportScore( eGameCenterStr.rankgold.ToString() , mGeneral.mGameRunData.mSunBadge );
        }
        HandleReportScore();
    }

    /// <summary>
    /// The crystal score is always sent to the score board. The achievement chosen is by band, and
    /// only one per band is reported: 40000 gives none, 70000 gives achievement001, and 150000
    /// gives only achievement002. Sun badges work the same way with limits 1000 and 3000.
    /// </summary>
    protected void HandleReportScore()
    {
        GameCenterManager.GetInstance().ReportScore( eGameCenterStr.rankscore.ToString() , mGeneral.mGameRunData.mCrystalScore );

        if( mGeneral.mGameRunData.mCrystalScore < 50000 )
        {
        }
        else if( mGeneral.mGameRunData.mCrystalScore < 100000 )
        {
            GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievement001.ToString() , 100 );
        }
        else
        {
            GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievement002.ToString() , 100 );
        }


        if( mGeneral.mGameRunData.mSunBadge < 1000 )
        {
            
        }
        else if( mGeneral.mGameRunData.mSunBadge < 3000 )
        {
            GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievement003.ToString() , 100 );
        }
        else
        {
            GameCenterManager.GetInstance().ReportProgress( eGameCenterStr.achievement004.ToString() , 100 );
        }
    }

    /// <summary>
    /// The mission advances to its next condition before the reward check runs. A positive reward
    /// value grants that skill; otherwise the configured sun badge count is added. It returns false
    /// when GetMissionReward refuses, and then no reward is given.
    /// </summary>
    protected bool HandleMissionLogicCpmplete( UI_MissionStele _uiStele )
    {
        _uiStele.mMissionTray.GoToNextCondition();
        Config_Mission thisConfig = _uiStele.mMissionTray.mConfig;

        if( _uiStele.mMissionTray.GetMissionReward() == true )
        {
            _uiStele.PlayCompelete();
            if( thisConfig.reward > 0 )
            {
                mGlodalData.mSkillSystemMgr.GainOneSkill( thisConfig.reward );
            }
            else
            {
                int thisCoin = thisConfig.sunbadge;
                mGeneral.GainSunBadge( thisCoin );
            }

            return true;
        }
        return false;
    }


    /// <summary>
    /// The end clip's event then raises Event_UI_GameEnd in state 0. In the other state, it ends
    /// the show only in guide mode.
    /// </summary>
    protected void BtnGameEndEvent()
    {
        mAnimationEventCall.PlayAnimation( AniNameEnd );
        mGlodalData.mLevelPreData.mIsReviveReturn = 0;
    }


    protected void BtnGuideEndEvent()
    {
        mAnimationEventCall.PlayAnimation( AniNameEnd );
        mGlodalData.mLevelPreData.mIsReviveReturn = 0;
      
    }


    /// <summary>
    /// Stores 1 in mIsReviveReturn, which sets it apart from the end and guide buttons.
    /// </summary>
    protected void BtnGameReviveEvent()
    {
        mAnimationEventCall.PlayAnimation( AniNameEnd );
        mGlodalData.mLevelPreData.mIsReviveReturn = 1;
    }



    /// <summary>
    /// The callback is installed before any clip plays, so that the begin clip's event reaches this
    /// object. The rows are created and filled before the animation, so the mission check has data.
    /// An empty level list logs an error and leaves guide mode off.
    /// </summary>
    public void StartToShow( int _state )
    {
        mState = _state;
        mResultRoot.gameObject.SetActive( true );
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
        CreateStele();
        SetUpConfig();
        mIsGuideMode = false;
        MHGame gHandler = ToolInterface.GetMoudleHandler<MHGame>();
        int thisCount = gHandler.mGLP_General.mGameRunData.mLevelCreateData.Count;

        if( thisCount <= 0 )
        {
            Debug.LogError( "出现问题，上一关的数据为空" );
        }
        else
        {
            LevelLogicData thisLogic = gHandler.mGLP_General.mGameRunData.mLevelCreateData[thisCount-1];
            if( thisLogic.mGuideNumber > 0 )
            {
                mIsGuideMode = true;
            }
        }
        // The guide button starts hidden every time. It appears only in the single flow with guide
        // mode on. The end button appears only in state 0.
        mGuideBtn.gameObject.SetActive( false );
        if( mState == 0 )
        {
            mAnimationEventCall.PlayAnimation( AniNameBegin );
            mEndBtn.gameObject.SetActive( true );
        }
        else
        {
            mAnimationEventCall.PlayAnimation( AniNameBeginSingle );
            mEndBtn.gameObject.SetActive( false );
            if( mIsGuideMode == true )
            {
                mGuideBtn.gameObject.SetActive( true );
            }
        }
    }


    /// <summary>
    /// The _type argument is ignored; routing uses mState and the clip name. In the single flow
    /// without guide mode, a "renwu_end" event does nothing. In that flow the timer's
    /// "renwu_end_single" event ends the show instead.
    /// </summary>
    public void AnimationEventCall( string _type , string _name )
    {
        
            if( mState == 0 )
            {
                if( _name == AniNameBegin )
                {
                    StartToCheckMission();
                }
                else if( _name == AniNameEnd )
                {
                    Event_UI_GameEnd thisEvent = new Event_UI_GameEnd();
                    EventInterface.BroadCastEvent( thisEvent );
                }
            }
            else
            {
                if( _name == AniNameBeginSingle )
                {
                    StartToCheckMission();
                    if( mIsGuideMode == false )
                    {
                        // Without a guide, the screen closes by itself: TimeTickHandler plays the
                        // single end clip about two seconds later.
                        TimeInterface.AddTimer( 2f , TimeTickHandler , 1 , false );
                    }
                }
                else if( _name == AniNameEndSingle )
                {
                    Event_UI_ResultShowEnd thisEvent = new Event_UI_ResultShowEnd();
                    // The non-forced end comes from the timer path. The forced end below comes
                    // from a button press in guide mode.
                    thisEvent.mIsForceQuite = false;
                    EventInterface.BroadCastEvent( thisEvent );
                }
                else if( _name == AniNameEnd )
                {
                    if( mIsGuideMode == true )
                    {
                        Event_UI_ResultShowEnd thisEvent = new Event_UI_ResultShowEnd();
                        thisEvent.mIsForceQuite = true;
                        EventInterface.BroadCastEvent( thisEvent );
                    }
                }
            }
        
    }

    protected void TimeTickHandler( TimeTick _tt )
    {
        mAnimationEventCall.PlayAnimation( AniNameEndSingle );
    }

    /// <summary>
    /// Only the root reference is cleared. The other fields and the button subscriptions are left
    /// as they are.
    /// </summary>
    public void Destory()
    {
        mResultRoot = null;
    }
}
