/*
 * Runs the skill-shop page of the prepare screen. Five sell trays each offer one item group, and
 * up to four buy slots hold what the player has bought for the next run. Init builds both tray
 * sets, then SetBuyTrayActive opens as many slots as the saved buy amount allows. It also offers
 * the next slot for unlock through a treasure mission paid in sun badges. Clicking a sell tray
 * selects it and clicking it again buys into a matching or empty slot. GameStart copies each
 * bought item's value into the level pre-data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handler shape that receives the clicked tray; SellBtnCallBack matches it.
/// </summary>
public delegate void SellSkillClickCallBack(UI_SkillBaseTray _sell);

public class PreparePageSkill : PreparePagebase
{
    protected MHGlobalData mGlobalData;
    protected SkillSystemMgr mSkillMgr;
    protected GameObject mCommoditys;
    protected GameObject mBuyPos;
    protected List<UI_SkillSellTray> mSellTrayList;
    protected List<UI_SkillBuyTray> mBuyTrayList;
    /// <summary>
    /// Sell tray picked by the first click; a second click on the same tray buys it. Null means
    /// nothing is selected, and the title and description texts are then blank.
    /// </summary>
    protected UI_SkillBaseTray mSelectSkillTray;
    /// <summary>
    /// Number of open buy slots, re-read from the saved buy amount each time SetBuyTrayActive runs;
    /// slots with an index below it are active.
    /// </summary>
    protected int mMaxBuy;
    /// <summary>
    /// Count of buy slots holding a skill type other than BigSkillNull, recomputed by
    /// UpdateExitSkill after each purchase.
    /// </summary>
    protected int mCurrectBuy;
    protected tk2dTextMesh mTitleText;
    protected tk2dTextMesh mExpText;
    /// <summary>
    /// Set to false for 0.85 seconds after a purchase, so HandleBuySkill ignores repeat clicks
    /// until the ResetClick timer fires.
    /// </summary>
    protected bool mCanClick;
    /// <summary>
    /// Entry of the MaxItemBuy group that is offered as the unlock, paired with the treasure
    /// mission whose reward is that entry's id; both are null when no unlock is offered.
    /// </summary>
    protected SkillSingleTray mCanBuySkillItem;
    protected MissionTray mCanBuySelectMisstion;
    /// <summary>
    /// Number of buy slots created. SetBuyTrayActive indexes mBuyTrayList[mMaxBuy] for the unlock
    /// offer, which stays in range because only amounts 1 to 3 produce an offer.
    /// </summary>
    protected int mMaxCanBuyItem = 4;

	//初始化数据
	protected void InitData ()
	{

        mSellTrayList = new List<UI_SkillSellTray>();
        mBuyTrayList = new List<UI_SkillBuyTray>();
        for (int i = 0; i < 5; i++)
        {
            // Each sell tray is a copy of the commodity prefab placed at the zero local position
            // of child Pos1 to Pos5, so the scene must have those five children.
            GameObject showsell = mCommoditys.FindScriptInChild<Transform>("Pos" + (i + 1)).gameObject;
            GameObject sellTray = GameObject.Instantiate(mPrepareStamp.mCommodityStruct) as GameObject;
            sellTray.SetGameObjectParent(showsell.transform);
            sellTray.transform.localPosition = new Vector3(0, 0, 0);
            UI_SkillSellTray sellTray01 = new UI_SkillSellTray();
            sellTray01.Init(sellTray, SellBtnCallBack);
            mSellTrayList.Add(sellTray01);
        }
        // Buy slots come from children Pos1 to Pos4 under BuyPos; all start active here, and
        // SetBuyTrayActive then hides those beyond the allowed amount.
        for (int i = 0; i < mMaxCanBuyItem; i++)
        {
            GameObject buy = mBuyPos.FindScriptInChild<Transform>("Pos" + (i + 1)).gameObject;
            GameObject buyTray = GameObject.Instantiate(mPrepareStamp.mSkillBuyStruct) as GameObject;
            buyTray.SetGameObjectParent(buy.transform);
            buyTray.transform.localPosition = new Vector3(0, 0, 0);
            buyTray.SetActive(true);
            UI_SkillBuyTray buyTray01 = new UI_SkillBuyTray();
            buyTray01.Init(buy);
            mBuyTrayList.Add(buyTray01);
        }
        // Sell tray order is fixed: 0 is HP max, 1 energy max, 2 bonuses, 3 revive and 4 random
        // skill. GameStart switches on each bought skill's group type rather than on this index.
        mCanClick = true;
        //填充数据
        mSellTrayList[0].SetSkillGroup(mSkillMgr.GetSkillGroupTray(eSkillConfig.ItemHPMax));
        mSellTrayList[1].SetSkillGroup(mSkillMgr.GetSkillGroupTray(eSkillConfig.ItemENMax));
        mSellTrayList[2].SetSkillGroup(mSkillMgr.GetSkillGroupTray(eSkillConfig.ItemBonuses));
        mSellTrayList[3].SetSkillGroup(mSkillMgr.GetSkillGroupTray(eSkillConfig.ItemRevive));
        mSellTrayList[4].SetSkillGroup(mSkillMgr.GetSkillGroupTray(eSkillConfig.RamdonSkill));
	}

    protected void SetBuyTrayActive()
    {
        //获得最大购买数量
        mMaxBuy = mGlobalData.mGameControlData.mItemBuyAmout;
        mCanBuySelectMisstion=null;
        mCanBuySkillItem=null;
        List<MissionTray> misstionList=mGlobalData.mMissionSystemMgr.mTreasureMission ;
        SkillGroupTray skillgroup= mSkillMgr.GetSkillGroupTray(eSkillConfig.MaxItemBuy);
        mCanBuySkillItem=null;
        // An amount n from 1 to 3 picks entry n-1 of the MaxItemBuy group as the unlock candidate;
        // for example, 2 open slots select mSkillList[1]. Any other amount offers nothing.
        switch(mMaxBuy)
        {
            case 1:
                {
                    mCanBuySkillItem=skillgroup.mSkillList[0];
                    }
                 break;
            case 2:
                {
                    mCanBuySkillItem=skillgroup.mSkillList[1] ;
                    }
                  break;
            case 3:
                {
                    mCanBuySkillItem=skillgroup.mSkillList[2] ;
                }
                  break;
            default:
                mCanBuySkillItem=null;
                break;
        }
        if(mCanBuySkillItem!=null)
        {
            mCanBuySelectMisstion=null;
            // Scans the treasure missions for the first one whose reward equals the candidate's
            // id; if none matches, no unlock button is shown.
            for(int i=0;i<misstionList.Count;i++)
            {
                 MissionTray task = misstionList[i];
                 if (task.mConfig.reward == mCanBuySkillItem .mConfig.id)
                  {
                      mCanBuySelectMisstion = task;
                      break ;
                  }
            }
        }
        // 初始化场景购买按钮
        for (int i = 0; i < mBuyTrayList.Count; i++)
        {
            // Slots 0 to mMaxBuy-1 are usable; for example, an amount of 2 activates slots 0 and 1
            // and hides slots 2 and 3.
            if (i < mMaxBuy)
            {
                mBuyTrayList[i].Active(true);
            }
            else
            {
                mBuyTrayList[i].Active(false);
            }

        }
        if (mCanBuySelectMisstion != null)
        {
            // The first hidden slot doubles as the unlock button, showing the mission's value1 as
            // its price.
            UI_SkillBuyTray trayConsume = mBuyTrayList[mMaxBuy];
            trayConsume.SetUnlockShow((int)mCanBuySelectMisstion.mConfig.value1, CoinBuyItemBtnBack);
        }
 
    }

    /// <summary>
    /// Unlock button handler that only opens a yes/no panel; the purchase happens in CoinBuyMaxItem
    /// when the player confirms.
    /// </summary>
    protected void CoinBuyItemBtnBack()
    {
        //弹出任务界面
        MHPrePare Prepare = ToolInterface.GetMoudleHandler<MHPrePare>();
        Prepare.mPrePareMgr.StartSecondPanelShow(eSecondPanelType.Select, CoinBuyMaxItem, eStringType.BuyMaxItem);
    }

    protected void CoinBuyMaxItem(bool _select)
    {
        if (_select==false)
            return ;
        if (mCanBuySkillItem == null)
            return;
        if (mCanBuySelectMisstion == null)
            return;
        int currectGold = mGlobalData.mGameControlData.mSunBadge;
        int needGold = (int)mCanBuySelectMisstion.mConfig.value1;
        // The price is the mission's value1, the same value the unlock button displayed.
        if (currectGold >= needGold)
        {
            // The mission is advanced before the claim. Badges are deducted only when
            // GetMissionReward returns true, so a failed claim costs nothing.
            mCanBuySelectMisstion.GoToNextCondition();
            if (mCanBuySelectMisstion.GetMissionReward())
            {
                mGlobalData.mGameControlData.ChangeSunBadge(-needGold);
                //仓库获得加成物品
                if (mCanBuySelectMisstion.mConfig.reward > 0)
                {
                    int addskill = mCanBuySkillItem .mConfig.id;
                    mGlobalData.GainOneSkill(addskill);
                }
                // The buy amount is re-read from the MaxItemBuy skill value so that the refresh
                // below opens the new slot.
                mGlobalData.mGameControlData.mItemBuyAmout = (int)mGlobalData.GetSkillValue1(eSkillConfig.MaxItemBuy); 
                // 条件检测
                mGlobalData.mMissionSystemMgr.CheckAllMissionForUnLockMission();
                // 音效播放
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_buygood);
                mGlobalData.SaveData();
            }
        }
        else
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_failbuy);
            // 金钱不足条件提示
            Event_PrepareUI_NoMoreGold EventSend = new Event_PrepareUI_NoMoreGold();
            EventInterface.BroadCastEvent(EventSend);
        }
        // Runs after both success and failure so the slots and the unlock offer match the current
        // data; the early returns above skip it.
        SetBuyTrayActive();

    }
    /// <summary>
    /// Three-way click logic: with no selection the tray is selected, a different tray moves the
    /// selection, and the selected tray clicked again is bought. The first buy ever goes through a
    /// confirmation panel. The flag is set before the panel opens, so cancelling does not bring the
    /// warning back. The description texts are refreshed on every click.
    /// </summary>
    protected void SellBtnCallBack(UI_SkillBaseTray _sell)
    {
        //技能选择回调
        if (mSelectSkillTray == null)
        {
            mSelectSkillTray = _sell;
            mSelectSkillTray.SetSelect(true);
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_changeskill);
        }
        else
        {
            if (mSelectSkillTray != _sell)
            {
                mSelectSkillTray.SetSelect(false);
                mSelectSkillTray = _sell;
                mSelectSkillTray.SetSelect(true);
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_changeskill);
            }
            else
            {
                if (mSelectSkillTray == _sell)
                {
                    if (mGlobalData.mWarnFirstBuySkill == false)
                    {
                        mGlobalData.mWarnFirstBuySkill = true;
                        // 使用确认弹出
                        MHPrePare prepareHandle = ToolInterface.GetMoudleHandler<MHPrePare>();
                        prepareHandle.mPrePareMgr.StartSecondPanelShow(eSecondPanelType.Select, SectionPanelShowBack, eStringType.FirstBuySkill);
                    }
                    else
                    {
                        HandleBuySkill(_sell);
                    }
                }
            }
        }
        ResetExpString();
    }

    /// <summary>
    /// Confirmation callback for that first buy; it buys whichever tray is selected when the player
    /// confirms.
    /// </summary>
    protected void SectionPanelShowBack(bool _isselect) 
    {
        if (_isselect==true)
        {
            HandleBuySkill(mSelectSkillTray);
        }
    }

    #region 引导
    public override void HandleGuide(GuideAnimator _guideAnimator)
    {
        // Guide step 4 runs only once, because the step counter is advanced to 5 and saved right
        // away.
        if (mGlobalData.mGameSaveData.mGuide == 4)
        {
            _guideAnimator.StartToShow(4, null);
            mGlobalData.mGameSaveData.mGuide+=1;		
            mGlobalData.SaveData();
        }
    }
    # endregion

    // 寻找正位置
    protected Vector3 GetRelatePos(Vector3 _pos)
    {
        // Moves a point from main-camera space to UI-camera space by keeping its offset from the
        // camera. For example, point (10,0,0) with the main camera at (0,0,-10) and the UI camera
        // at (100,0,-10) gives (110,0,0).
        Vector3 pointcenter = _pos - mGlobalData.mMainCamera.transform.position;
        pointcenter = mGlobalData.mUICamera.transform.position + pointcenter;
        return pointcenter;
    }

    #region 技能逻辑处理
    protected void ResetClick(TimeTick _tt)
    {
        mCanClick = true;
    }
    /// <summary>
    /// Chooses the slot for a purchase. It first looks for an active slot already holding the same
    /// group type as the tray's current skill, so buying again replaces that slot in place.
    /// Otherwise it takes the first active empty (BigSkillNull) slot. Null means every open slot
    /// holds another group, and the buy fails.
    /// </summary>
    protected UI_SkillBuyTray GetValidSkillBuyTray(UI_SkillSellTray _uiSell)
    {
        UI_SkillBuyTray buyTray = null;
        for (int i = 0; i < mBuyTrayList.Count;i++ )
        {
            if (mBuyTrayList[i].active && mBuyTrayList[i].mSkillType == _uiSell.mCurrectBuySkill.GetGroupType())
            {
                buyTray = mBuyTrayList[i];
                break;
            }
        }

        // 货架替换逻辑
        if (buyTray == null)
        {
            for (int i = 0; i < mBuyTrayList.Count; i++)
            {
                if (mBuyTrayList[i].active && mBuyTrayList[i].mSkillType == eSkillConfig.BigSkillNull)
                {
                    buyTray = mBuyTrayList[i];
                    break;
                }
            }
        }

        return buyTray;

    }

    /// <summary>
    /// Counts all slots, active or hidden, whose type is not BigSkillNull.
    /// </summary>
    protected void UpdateExitSkill()
    {
        int amout = 0;
        // 更新技能信息
        for (int i = 0; i < mBuyTrayList.Count; i++)
        {
            if (mBuyTrayList[i].mSkillType != eSkillConfig.BigSkillNull)
            {
                amout++;
            }
        }
        mCurrectBuy = amout;
    }

    /// <summary>
    /// A negative cost marks max level and exits silently. Gold is checked before CostOne, and
    /// badges are deducted only after CostOne returns true, so a failed stock check takes nothing.
    /// </summary>
    protected void HandleBuySkill(UI_SkillBaseTray _sell)
    {
        if (mCanClick == false)
            return;
        UI_SkillSellTray uiSellTray = _sell as UI_SkillSellTray;
        // 技能查寻,是否可以合并
        int needGold = uiSellTray.GetCostGold();
        // 技能满级
        if (needGold < 0)
        {
            return;
        }
        // 扣费
        int currectGold = mGlobalData.mGameControlData.mSunBadge;

        UI_SkillBuyTray buyTray = GetValidSkillBuyTray(uiSellTray);

        if (buyTray != null)
        {
            //检查是否够钱
            if (currectGold >= needGold)
            {
                //执行消费
                if (uiSellTray.CostOne() == true)
                {
                    SetBuySkillToSellTray(buyTray, uiSellTray);
                    uiSellTray.PlayBuyEffect();
                    mGlobalData.mGameControlData.ChangeSunBadge(-needGold);
                    UpdateExitSkill();
                    mCanClick = false;
                    TimeInterface.AddTimer(0.85f, ResetClick);
                    //音效播放
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_getskill);
                }
                else
                {
                    //物品不够播放音效
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_failbuy);
                }
            }
            else
            {
                ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_failbuy);
                // 金钱不足条件提示
                Event_PrepareUI_NoMoreGold EventSend = new Event_PrepareUI_NoMoreGold();
                EventInterface.BroadCastEvent(EventSend);
            }
        }
        else
        {
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_failbuy);
        }
 
    }
    /// <summary>
    /// Copies the sell tray's current skill into the chosen buy slot.
    /// </summary>
    protected void SetBuySkillToSellTray(UI_SkillBuyTray _skillbuy, UI_SkillSellTray _sell)
    {
        _skillbuy.SetSkillSingeTray(_sell.mCurrectBuySkill);
    }
    /// <summary>
    /// Fills the title and description in the player's language from the selected tray's explain
    /// skill, or blanks both when nothing is selected.
    /// </summary>
    protected void ResetExpString()
    {
        if (mSelectSkillTray == null)
        {
            mExpText.text = string.Empty;
            mTitleText.text = string.Empty;
        }
        else
        {
            UI_SkillSellTray uiSellTray = mSelectSkillTray as UI_SkillSellTray;
            SkillSingleTray skillSingle = uiSellTray.GetExplainSkill();
            if (mGlobalData.mLanguage == eLanguageStr.Chinese)
            {
                mTitleText.text = skillSingle.mConfig.skill_name_ch;
                mExpText.text = skillSingle.mConfig.explain_Ch;
            }
            else
            {
                mTitleText.text = skillSingle.mConfig.skill_name;
                mExpText.text = skillSingle.mConfig.explain_En;
            }
                
        }
    }
    #endregion
    #region 方法重写
	
	/// <summary>
	/// Order matters here. base.Init sets mRoot and mPrepareStamp before the child lookups,
	/// InitData needs the found roots and the skill manager, and SetBuyTrayActive needs the buy
	/// slots that InitData creates.
	/// </summary>
	public override void Init (GameObject _root, PrepareSceneStamp _stamp)
	{
        base.Init(_root, _stamp);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mSkillMgr = mGlobalData.mSkillSystemMgr;
        mCommoditys = mRoot.FindScriptInChild<Transform>("Commoditys").gameObject;
        mBuyPos = mRoot.FindScriptInChild<Transform>("BuyPos").gameObject;
        LanguageSwitch switchShow = mRoot.FindScriptInChild<LanguageSwitch>("ShowSwitch");
        GameObject activeObj = switchShow.GetActiveObj();
        mExpText = activeObj.FindScriptInChild<tk2dTextMesh>("ExpText");
        mTitleText = activeObj.FindScriptInChild<tk2dTextMesh>("TitleText");
        InitData();
        mCurrectBuy = 0;
        SetBuyTrayActive();
	}
	
	/// <summary>
	/// Refreshes the unlock offer and every sell tray each time the page is activated.
	/// </summary>
	public override void Active ()
	{
        //界面数据更新
        SetBuyTrayActive();
        for (int i = 0; i < mSellTrayList.Count;i++ )
        {
            mSellTrayList[i].UpdateData();
        }

	}
	
	public override void Sleep ()
	{
	}
	
	public override void Destory ()
	{	
	}

    public override void GameStart()
    {
        LevelPreData levelPreObj = mGlobalData.mLevelPreData;
        // Pre-data is reset first. Then each sell tray with a bought skill writes its value1 to
        // the field of that skill's group. The value is cast to int for HP, revives and random
        // skill, and to float for energy and bonuses.
        levelPreObj.ResetGameStart();
        for (int i = 0; i < mSellTrayList.Count; i++)
        {
           SkillSingleTray skillTray = mSellTrayList[i].GetBuySkillSingle();
           if (skillTray == null)
               continue;

           switch (skillTray.GetGroupType())
           {
               case eSkillConfig.ItemHPMax:
                   // 设置最大护盾值
                   levelPreObj.mADDHp = (int)skillTray.mConfig.value1;
                   break;
               case eSkillConfig.ItemENMax:
                   // 设置最大能量值
                   levelPreObj.mADDMp = (float)skillTray.mConfig.value1;
                   break;
               case eSkillConfig.ItemBonuses:
                   // 设置基础奖金值
                   levelPreObj.mBaseBonuses = (float)skillTray.mConfig.value1;
                   break;
               case eSkillConfig.ItemRevive:
                   // 设置最大复活值
                   levelPreObj.mRevives = (int)skillTray.mConfig.value1;
                   break;
               case eSkillConfig.RamdonSkill:
                   //设置幸运技能
                   levelPreObj.mRandomSkill  = (int)skillTray.mConfig.value1;
                   break;
               default:
                   break;
           }
        }

    }
	
    #endregion
}
