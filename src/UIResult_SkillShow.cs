/*
 * Runs the skill shop shown between levels. StartToShow resets the per-show flags and marks a boss
 * level from the last generated level. It resets and recalculates price data, then builds a list
 * of offers (UI_SkillResultTary) that it shuffles, lays out in a row and prices. A click on a tray
 * first selects it and shows its text. A second click on the selected tray tries to buy it, and a
 * 0.35 second lockout follows each purchase. The next button plays the end clip and raises the
 * cost levels. When that clip finishes, Event_UI_ResultEndFinish is broadcast with the Skill
 * state. The offer list and the three mHas flags are shared state that keep at most one heart, sun
 * badge or bonus offer on the random path.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void SkillClickExchangeCallBack( UI_SkillResultTary _ui);

public class UIResult_SkillShow
{
    protected MHGlobalData mGlodalData;

    protected MHGame mGame;

    protected MHUnit mUnit;

    protected GLP_GeneralHandler mGeneral;

    protected MHSkillMgr mSkillMgr;

    protected AnimationEventCall mAnimationEventCall;

    public GameObject mSkillRoot;

    protected Vector3 mOrgPos;

    protected GameObject mSkillTemp;

    protected tk2dTextMesh mTitleText;

    protected tk2dTextMesh mExpText;

    protected tk2dUIItem mGotoNextBtn;

    protected UISkillGroup mUISkillGroup;

    protected List<UI_SkillResultTary> mUiSkillResultTaryList;

    /// <summary>
    /// Purchase lockout. It is cleared on each buy and set again by ClickLimiteEvent after 0.35
    /// seconds.
    /// </summary>
    protected bool mCanClick = false;

    /// <summary>
    /// Blocks the next button. StartToShow sets it, and only the begin clip's event clears it, so
    /// the button works only after the opening animation has finished. A click then sets it again,
    /// so each show leaves at most once.
    /// </summary>
    protected bool mIsPlayEnd;

    protected bool mIsBossLevel;

    /// <summary>
    /// These three flags record which special offers exist in the current show. GetRandomSpecific
    /// reads them so that it does not add a second one of the same kind.
    /// </summary>
    protected bool mHasHPTray;

    protected bool mHasBounesTray;

    protected bool mHasCoinTray;

    protected const string AniNameBegin = "jineng_begin";

    protected const string AniNameEnd = "jineng_end";



    /// <summary>
    /// The text meshes are looked up under the object that LanguageSwitch reports as active at this
    /// moment, so they follow the language in use at init.
    /// </summary>
    public void Init( GameObject _Root , AnimationEventCall _animationEvent )
    {
        this.mSkillRoot = _Root;
        this.mAnimationEventCall = _animationEvent;
       
        mUiSkillResultTaryList = new List<UI_SkillResultTary>();
        mGlodalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mSkillMgr = ToolInterface.GetMoudleHandler<MHSkillMgr>();
        this.mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        this.mGeneral = mGame.mGLP_General;
        mSkillTemp = mSkillRoot.FindScriptInChild<Transform>( "SkillUI" ).gameObject;

        LanguageSwitch thisSwitch = mSkillRoot.FindScriptInChild<LanguageSwitch>( "TextSwitch" );
        GameObject thisRoot = thisSwitch.GetActiveObj();
        mExpText = thisRoot.FindScriptInChild<tk2dTextMesh>( "ExpText" );
        mTitleText = thisRoot.FindScriptInChild<tk2dTextMesh>( "NameText" );
        mGotoNextBtn = mSkillRoot.FindScriptInChild<tk2dUIItem>( "GoToNextBtn" );
        mGotoNextBtn.OnClick += BtnClickGotoNext;

        mSkillTemp.SetActive( false );
        mOrgPos = mSkillTemp.transform.position;


        GameObject thisSkillRoot = mSkillRoot.FindScriptInChild<Transform>( "SkillIconGroup" ).gameObject;
        mUISkillGroup = new UISkillGroup();
        mUISkillGroup.Init( thisSkillRoot , 8 );
        mUISkillGroup.SetSortMid();

        mExpText.text = string.Empty;
        mTitleText.text = string.Empty;
    }


    /// <summary>
    /// Plays the end clip, then raises the cost levels, then darkens the result background. The
    /// guard stops repeated clicks from raising the cost levels twice.
    /// </summary>
    protected void BtnClickGotoNext()
    {
        if( mIsPlayEnd == true )
        {
            return;
        }
        mIsPlayEnd = true;
        mAnimationEventCall.PlayAnimation( AniNameEnd );
        EndSkillHandler();
        MHUIMgr thisHandler = ToolInterface.GetMoudleHandler<MHUIMgr>();
        UI_Game_ResultEnd thisUi = thisHandler.GetUI( eUIType.Game_Result ) as UI_Game_ResultEnd;
        thisUi.BlackBack( 1 );
    }


    /// <summary>
    /// The begin clip unlocks the next button. The end clip hands control back by broadcasting the
    /// finish event.
    /// </summary>
    public void AnimationEventCall( string _type , string _name )
    {
        if( _name == AniNameBegin )
        {
            mIsPlayEnd = false;
        }
        else if( _name == AniNameEnd )
        {
            Event_UI_ResultEndFinish thisEvent = new Event_UI_ResultEndFinish();
            thisEvent.mEndState = eGameResultUIState.Skill;
            EventInterface.BroadCastEvent( thisEvent );
        }
    }



    /// <summary>
    /// SetBossData clears the cost levels before the change data is recalculated, and skills are
    /// reduced before the offers are picked from the unused list. If the level list is empty, the
    /// level is treated as not a boss level. mIsPlayEnd is set last, so the next button stays
    /// locked until the begin event.
    /// </summary>
    public void StartToShow()
    {
        mSkillRoot.gameObject.SetActive( true );
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
        mIsBossLevel = false;
        mCanClick = true;
        mHasHPTray = false;
        mHasBounesTray = false;
        mHasCoinTray = false;
        int thisCount = mGeneral.mGameRunData.mLevelCreateData.Count;
        if( thisCount > 0 )
        {
            LevelLogicData thisLogic = mGeneral.mGameRunData.mLevelCreateData[thisCount - 1];
            if( thisLogic.mLevelSectionType == eLevelSectionType.BossMode )
            {
                mIsBossLevel = true;
            }
        }
        SetBossData();
        mGeneral.CountGameChangeDataByDiffiect();
        mSkillMgr.RoundReduceAllSkill();
        FiltrateCanUseSkill();
        SetUpSkillTray();
        mAnimationEventCall.PlayAnimation( AniNameBegin );
        mUISkillGroup.SetSkillSnapShoot();
        this.mIsPlayEnd = true;
    }

    /// <summary>
    /// mSkillOutAmout is the total number of offers. It also sets the chance of a heart offer: 2
    /// gives 25%, 3 gives 50%, 4 gives 75% and 5 gives 100%; other values give none. Two skill
    /// offers are made when the total is above 4, otherwise one, and none when no unused skills
    /// remain. Example: total 3 and a roll of 0.3 gives one skill and one heart, which leaves 1. A
    /// boss level fills that slot with a sun badge offer; otherwise GetRandomSpecific fills it.
    /// </summary>
    protected void FiltrateCanUseSkill()
    {
        ClearSkillList();
        int thisAmout = mGlodalData.mGameControlData.mSkillOutAmout;
        // GetRandomSkill removes each pick from this list, so one skill is not offered twice in
        // the same show.
        List<SkillGroupTray> thisSkillGroupTray = mSkillMgr.unUseSkill;
        int unUseAmout = thisSkillGroupTray.Count;
        int skillAmount = 1;
        int recobeJuge = 0;
        float bili = 0f;
        switch( thisAmout )
        {
            case 2:
                {
                    bili = 0.25f;
                    break;
                }
            case 3:
                {
                    bili = 0.5f;
                    break;
                }
            case 4:
                {
                    bili = 0.75f;
                    break;
                }
            case 5:
                {
                    bili = 1f;
                    break;
                }
        }
        float thisRound = Random.Range( 0f , 1f );
        if( thisRound < bili )
        {
            recobeJuge = 1;
        }

        if( thisAmout > 4 )
        {
            skillAmount = 2;
        }

        if( unUseAmout <= 0 )
        {
            skillAmount = 0;
        }

        for( int i = 0 ; i < skillAmount ; i++ )
        {
            SkillGroupTray thisSg = GetRandomSkill( thisSkillGroupTray );
            UI_SkillResultTary thisResult = GetOneResultTary( thisSg , eSkillChangeType.Skill );
            mUiSkillResultTaryList.Add( thisResult );
        }


        for( int i = 0 ; i < recobeJuge ; i++ )
        {
            mHasHPTray = true;
            SkillGroupTray thisSg = GetSpecificSkill( eSkillConfig.BuyRecover );
            UI_SkillResultTary thisResult = GetOneResultTary( thisSg , eSkillChangeType.Heart );
            // Best offers use the highest skill of their group in SetUpSkillConfig, instead of a
            // random one.
            thisResult.mIsTheBest = true;
            mUiSkillResultTaryList.Add( thisResult );
        }


        // Clamped at zero. With total 2 and a heart rolled, 2 - 1 - 1 = 0, so no further offers
        // are added.
        int leftAmout = thisAmout - skillAmount - recobeJuge;

        if( leftAmout <= 0 )
        {
            leftAmout = 0;
        }

        if( mIsBossLevel == true && leftAmout > 0 )
        {
            mHasCoinTray = true;
            SkillGroupTray thisSg = GetSpecificSkill( eSkillConfig.BuySunBadge );
            UI_SkillResultTary thisResult = GetOneResultTary( thisSg , eSkillChangeType.SunBadge );
            thisResult.mIsTheBest = true;
            mUiSkillResultTaryList.Add( thisResult );
            leftAmout -= 1;
        }

        for( int i = 0 ; i < leftAmout ; i++ )
        {
            UI_SkillResultTary thisResult = GetRandomSpecific( thisSkillGroupTray );
            if( thisResult != null )
            {
                mUiSkillResultTaryList.Add( thisResult );
            }
        }
    }

    /// <summary>
    /// Six random moves-to-end shuffle the offers. They are then centred on the template's parent
    /// with a 275 step. With 3 offers, all = 2 × 275 = 550 and startX = -275, giving x = -275, 0
    /// and 275. Prices are set last, because RefreshPrice needs mConfigPrice, which
    /// SetUpSkillConfig sets.
    /// </summary>
    protected void SetUpSkillTray()
    {
        for( int i = 0 ; i < 6 ; i++ )
        {
            int thisIndex = Random.Range( 0 , mUiSkillResultTaryList.Count );
            UI_SkillResultTary thisResult = mUiSkillResultTaryList[thisIndex];
            mUiSkillResultTaryList.RemoveAt( thisIndex );
            mUiSkillResultTaryList.Add( thisResult );
        }
        int thisX = 230;
        int space = 45;
        int all = ( mUiSkillResultTaryList.Count - 1 ) * ( thisX + space );
        float startX = -all * 0.5f;
        float fSpace = thisX + space;
        for( int i = 0 ; i < mUiSkillResultTaryList.Count ; i++ )
        {
            GameObject thisSkillTempGo = GameObject.Instantiate(mSkillTemp) as GameObject;
            thisSkillTempGo.SetGameObjectParent(mSkillTemp.transform.parent);
            thisSkillTempGo.SetActive(true);
            thisSkillTempGo.transform.localPosition = new Vector3(startX + fSpace * i , 0, 0);
            mUiSkillResultTaryList[i].SetUpSkillChangeTray( thisSkillTempGo, ClickEventCallBack );
            mUiSkillResultTaryList[i].SetUpSkillConfig();
        }
        RefreshPrice();
    }

    /// <summary>
    /// On a boss level, the cost levels of heart, sun badge and bonus offers are reset before this
    /// show's prices are worked out.
    /// </summary>
    protected void SetBossData()
    {
        if( mIsBossLevel == true )
        {
            mGeneral.mGameChangeData.mHeart.ClearCostLevel();
            mGeneral.mGameChangeData.mSunBadge.ClearCostLevel();
            mGeneral.mGameChangeData.mBonuses.ClearCostLevel();
        }
    }

    /// <summary>
    /// Runs once when the player leaves the shop. It passes the boss flag into the cost-level
    /// increase.
    /// </summary>
    protected void EndSkillHandler()
    {
        mGeneral.mGameChangeData.mHeart.AddCostLevel( mIsBossLevel );
        mGeneral.mGameChangeData.mSunBadge.AddCostLevel( mIsBossLevel );
        mGeneral.mGameChangeData.mBonuses.AddCostLevel( mIsBossLevel );
    }

    /// <summary>
    /// Skill offers scale their own configured price through mBuySkill. Heart and bonus offers use
    /// the tray's final value. Runs again after each purchase, so the prices follow the counters
    /// that AddAmout has just updated.
    /// </summary>
    protected void RefreshPrice()
    {
        for( int i = 0 ; i < mUiSkillResultTaryList.Count ; i++ )
        {
            UI_SkillResultTary thisResult = mUiSkillResultTaryList[i];
            switch( thisResult.mChangeType )
            {
                case eSkillChangeType.Skill:
                    {
                        SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mBuySkill;
                        int thisPrice = thisChange.GetSkillFinalValue( thisResult.mConfigPrice );
                        thisResult.SetPrice( thisPrice );
                        break;
                    }
                case eSkillChangeType.Heart:
                    {
                        SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mHeart;

                        thisResult.SetPrice( thisChange.finalValue );
                        break;
                    }
                case eSkillChangeType.Bonuses:
                    {
                        SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mBonuses;

                        thisResult.SetPrice( thisChange.finalValue );
                        break;
                    }
                case eSkillChangeType.SunBadge:
                    {
                        SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mSunBadge;
                        int thisValue = thisChange.finalValue;
                        if( mIsBossLevel == true )
                        {
                            // On a boss level, the sun badge offer costs half the base value,
                            // truncated: a base of 301 gives 150.
                            thisValue = (int)( thisChange.mBaseValue * 0.5f );
                        }
                        thisResult.SetPrice( thisValue );
                        break;
                    }
            }
        }
    }


    protected void ClearSkillList()
    {
        for( int i = 0 ; i < mUiSkillResultTaryList.Count ; i++ )
        {
            mUiSkillResultTaryList[i].Destory();
        }
        mUiSkillResultTaryList.Clear();
    }


    protected void ClickLimiteEvent( TimeTick _tt )
    {
        mCanClick = true;
    }


    /// <summary>
    /// First click selects the tray: all others are cleared, and its name and description show, in
    /// Chinese when that language is set and in English otherwise. Clicking the tray that is
    /// already selected attempts the purchase, unless the lockout is active.
    /// </summary>
    protected void ClickEventCallBack( UI_SkillResultTary _ui )//点击购买技能
    {
        if( _ui.mIsSelect == true )
        {
            if( mCanClick == false )
            {
                return;
            }
            HandlerSkillClickToChange( _ui );
            mCanClick = false;
            TimeInterface.AddTimer( 0.35f , ClickLimiteEvent , 1 , false );
        }
        else
        {
            for( int i = 0 ; i < mUiSkillResultTaryList.Count ; i++ )
            {
                UI_SkillResultTary thisClickResult = mUiSkillResultTaryList[i];
                thisClickResult.SetSelect( false );
            }

            _ui.SetSelect( true );

            if( this.mGlodalData.mLanguage == eLanguageStr.Chinese )
            {
                mExpText.text = _ui.mSkillSingleTray.mConfig.explain_Ch;
                mTitleText.text = _ui.mSkillSingleTray.mConfig.skill_name_ch;
            }
            else
            {
                mExpText.text = _ui.mSkillSingleTray.mConfig.explain_En;
                mTitleText.text = _ui.mSkillSingleTray.mConfig.skill_name;
            }

            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.ui_changeskill , false );
        }
    }

    /// <summary>
    /// Draws 0 to 99. Below 40, one of three special kinds is picked with equal chance, but only if
    /// that kind has not been offered yet. If none was picked, it falls back to a random unused
    /// skill. If no unused skills are left, it falls back to a sun badge offer.
    /// </summary>
    protected UI_SkillResultTary GetRandomSpecific( List<SkillGroupTray> _SkillList )
    {
        SkillGroupTray thisSg = null;
        eSkillChangeType eChange = eSkillChangeType.None;
        int thisRound = Random.Range( 0 , 100 );
        if( thisRound < 40 )
        {
            int thisRoundType = Random.Range( 0 , 3 );
            switch( thisRoundType )
            {
                case 0:
                    {
                        if( mHasHPTray == false )
                        {
                            thisSg = GetSpecificSkill( eSkillConfig.BuyRecover );
                            eChange = eSkillChangeType.Heart;
                            mHasHPTray = true;
                        }
                        break;
                    }
                case 1:
                    {
                        if( mHasCoinTray == false )
                        {
                            thisSg = GetSpecificSkill( eSkillConfig.BuySunBadge );
                            eChange = eSkillChangeType.SunBadge;
                            mHasCoinTray = true;
                        }
                        break;
                    }
                case 2:
                    {
                        if( mHasBounesTray == false )
                        {
                            thisSg = GetSpecificSkill( eSkillConfig.BuyBonuses );
                            eChange = eSkillChangeType.Bonuses;
                            mHasBounesTray = true;
                        }
                        break;
                    }
            }
        }
        
        if( thisSg == null )
        {
            if( _SkillList.Count > 0 )
            {
                thisSg = GetRandomSkill( _SkillList );
                eChange = eSkillChangeType.Skill;
            }
            else//没所谓，都不能购买,因为不能升级比较高级的技能
            {
                thisSg = GetSpecificSkill( eSkillConfig.BuySunBadge );
                eChange = eSkillChangeType.SunBadge;
            }
        }

        UI_SkillResultTary thisResultTray = GetOneResultTary( thisSg , eChange );

        return thisResultTray;
    }

    protected UI_SkillResultTary GetOneResultTary( SkillGroupTray _skillTray , eSkillChangeType _change )
    {
        UI_SkillResultTary thisResult = new UI_SkillResultTary();
        thisResult.mChangeType = _change;
        thisResult.mSkillGroupTray = _skillTray;
        return thisResult;
    }

    /// <summary>
    /// Returns null on an empty list. Otherwise it removes the chosen entry from the list it was
    /// given and returns it.
    /// </summary>
    public SkillGroupTray GetRandomSkill( List<SkillGroupTray> _SkillList )
    {
        if( _SkillList.Count <= 0 )
        {
            return null;
        }
        int thisIndexCount = _SkillList.Count;
        int thisIndex = Random.Range( 0 , thisIndexCount );
        SkillGroupTray thisSkillGroup = _SkillList[thisIndex];
        _SkillList.RemoveAt( thisIndex );
        return thisSkillGroup;
    }

    public SkillGroupTray GetSpecificSkill( eSkillConfig _skillConfig )
    {
        SkillSystemMgr thisManager = mGlodalData.mSkillSystemMgr;
        SkillGroupTray thisGroup = thisManager.GetSkillGroupTray( _skillConfig );
        return thisGroup;
    }

    /// <summary>
    /// The purchase needs enough run crystals and at least one unit left; otherwise only the fail
    /// sound plays. A heart bought at full life plays the fail sound and returns early, so nothing
    /// is charged. A skill is charged even when AddOneSkill returns null, but it is counted only
    /// when a skill is returned.
    /// </summary>
    protected void HandlerSkillClickToChange( UI_SkillResultTary _ui )//把当前的Skill加入到玩家身上
    {
        // The price is read here, before RefreshPrice raises it, so the player pays the price that
        // was shown.
        int thisPrice = _ui.mPrice;
        int totoalHave = mGeneral.mRunCrystalScore;
        if( totoalHave >= thisPrice )//如果此刻购买是成功的
        {
            if( _ui.mLeftAmout > 0 )
            {
                switch( _ui.mChangeType )
                {
                    case eSkillChangeType.Skill:
                        {
                            SkillGroupTray thisSg = mSkillMgr.AddOneSkill( _ui.mSkillGroupTray.mSkillenum );
                            if( thisSg != null )
                            {
                                mGeneral.mGameRunData.mBuySkills++;
                            }

                            break;
                        }
                    case eSkillChangeType.Heart:
                        {
                            SpritePair thisUnit = mUnit.mainPlayer;
                            PairData thisData = thisUnit.mPairData;
                            if( thisData.mLeftLife >= thisData.mMaxLife )
                            {
                                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.ui_failbuy , false );
                                return;
                            }
                            thisData.HpChange( 1 );
                            SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mHeart;
                            thisChange.AddAmout();
                            break;
                        }
                    case eSkillChangeType.Bonuses:
                        {
                            mGeneral.GainBonuses( _ui.mBounesValue );
                            SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mBonuses;
                            thisChange.AddAmout();
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.g_addbounes , false );
                            break;
                        }
                    case eSkillChangeType.SunBadge:
                        {
                            float level = mGame.mGLP_General.mMap.SecrtionMgr.mLevelDataMgr.runDifficult;

                            if( level <= 1 )
                            {
                                level = 1;
                            }
                            if( mIsBossLevel == true )
                            {
                                level *= 2;
                            }
                            // Difficulty below 1 is raised to 1, and a boss level doubles it.
                            // Example: difficulty 0.5, on a boss level, with 30 bonuses gives 1 ×
                            // 2 × 30 = 60 sun badges.
                            int addValue = (int)( level * mGeneral.mGameRunData.mBonuses );
                            mGeneral.GainSunBadge( addValue );
                            SingleChangeValueTray thisChange = mGeneral.mGameChangeData.mSunBadge;
                            thisChange.AddAmout();
                            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.c_getcrystal , false );
                            break;
                        }
                }

                _ui.CostOne();
                _ui.mUiChangeTray.PlayBuyEffect();
                RefreshPrice();
                mGeneral.CostRunCrystalScore( thisPrice );
                mUISkillGroup.SetSkillSnapShoot();
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.ui_getskill , false );
            }
            else
            {
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.ui_failbuy , false );
            }
        }
        else
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio( eSoundPlay.ui_failbuy , false );
         }
    }


    /// <summary>
    /// Releases the references and destroys the skill icon group. The offer list is emptied without
    /// calling Destory on each offer.
    /// </summary>
    public void Destory()
    {
        mSkillRoot = null;
        mGlodalData = null;
        mGame = null;
        mUnit = null;
        mGeneral = null;
        mSkillMgr = null;
        mAnimationEventCall = null;
        mSkillTemp = null;
        mExpText = null;
        mGotoNextBtn = null;
        mUISkillGroup.Destory();
        mUISkillGroup = null;
        mUiSkillResultTaryList.Clear();
        mUiSkillResultTaryList = null;
    }
}
