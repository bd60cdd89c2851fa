/*
 * Drives the altar page of the prepare screen. The player raises a difficulty value one click at a
 * time; this activates mission display steles, may push a random treasure mission into a stele,
 * and always queues an antique reward shown as a flying skull item. Init finds every scene node by
 * name, builds four steles, fills them from the mission manager's uncompleted missions and wires
 * the button handlers. Active must follow Init, since it rebuilds the pool of pushable missions
 * and sets the dots, progress bar and area icon. The current difficulty, the stele list and the
 * antique list are shared state that GameStart copies into the level pre-data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// 祭坛界面
public class PreparePageAltar : PreparePagebase
{
    // 全局数据
    protected MHGlobalData mGlobalData;

    // 界面根节点
    protected GameObject mPageRoot;

    // 任务节点
    protected GameObject mMissionPos;
    // 任务系统管理类
    protected MissionSystemMgr mMissionSysMgr;
    // 任务展柜列表
    protected List<UI_MissionStele> mMissionSteleList;

    // 改变难度点击按钮
    protected tk2dUIItem mAddDifBtn;
    // 开始按钮
    protected tk2dUIItem mStartBtn;
    // 难度文本
    protected tk2dTextMesh mDifText;
    // 当前难度值
    protected int mCurrentmDiffiect;

    // 可用的任务
    protected List<MissionTray> mCanActiveMisstions;

    // 当前是否可点击 0.5秒点击cd
    protected bool mCanClick;

    // 头骨移动眼点
    protected GameObject mSkullOutPos;
    /// <summary>
    /// Fly items launched on each difficulty click travel to this node's position; mSkullRotatePos
    /// below is the node they are reparented under once the flight ends.
    /// </summary>
    protected GameObject mSkullTargetPos;
    protected GameObject mSkullRotatePos;

    // 门动画对象
    protected List<GameObject> mDoorList;
    // 小圆点对象
    protected List<GameObject> mDosList;

    // 点击时播放的特效
    protected GameObject mClickEffect;
    // 头骨冒出时播放的特效
    protected GameObject mSkullOutEffect;
    // 游戏开始时播放的特效
    protected GameObject mEft_GameStart;

    // 文物数据列表
    protected List<AntiqueData> mAntiqueList;

    // 购买提示区域
    protected tk2dUIItem mBuyareahint;

    // 道路推进器
    protected tk2dUIProgressBar mProgressbar;

    // 区域ICON根节点
    protected GameObject mAreaIcon;
    // 推动区域显示节点
    protected List<GameObject> mAeraList;

    // 动画展示器
    protected GuideAnimator mGuideAnimator;

    // 初始化任务
    protected void SetUpConfig()
    {
        // Missions are matched to steles by index, so only the first four uncompleted missions
        // (the stele count built by CreateStele) get a stele. The loop breaks once the steles run
        // out, and steles past the mission count keep no mission. This must run after CreateStele,
        // since mMissionSteleList is null before it.
        List<MissionTray> missionList = mMissionSysMgr.mUnCompleteMission;
        for (int i = 0; i < missionList.Count; i++)
        {
            if (i > mMissionSteleList.Count - 1)
            {
                break;
            }

            mMissionSteleList[i].SetUpChest(missionList[i]);

        }

        // 检查是否需要提示购买区域
        CheckHint();
    }

    // 检查是否需要提示购买区域
    protected void CheckHint()
    {
        List<MissionTray> missionList = mMissionSysMgr.mUnCompleteMission;
        // The purchase hint is only considered once every uncompleted mission is gone; scene 2 is
        // offered first, and scene 3 only after scene 2 has a positive purchase flag.
        if (missionList.Count <= 0)
        {
            // 检查是否已经购买下一个区域
            if (mGlobalData.mGameSaveData.mIsBuySecne2 <= 0)
                SetHintShow(1);
            else if (mGlobalData.mGameSaveData.mIsBuySecne3 <= 0)
                SetHintShow(2);
        }
    }

    // 创建展柜
    protected void CreateStele()
    {
        // Steles are stacked downward in 150-unit steps from twice that height, giving local Y
        // positions 300, 150, 0 and -150 for the four steles.
        float initYPos = 150;
        float nowYPos = initYPos * 2;
        mMissionSteleList = new List<UI_MissionStele>();
        for (int i = 0; i < 4; i++)
        {
            UI_MissionStele stele = new UI_MissionStele();

            // Each stele gets its own copy of the shared template from the scene stamp. It is
            // parented under the mission node before its local position is set, so the position is
            // relative to that node.
            GameObject msStrobj = GameObject.Instantiate(mPrepareStamp.mMainMissionStruct) as GameObject;
            ToolsEx.SetGameObjectParent(msStrobj, mMissionPos.transform);
			msStrobj.transform.localPosition = new Vector3(0, nowYPos, 0);

            stele.Init(msStrobj);
            nowYPos -= initYPos;
            mMissionSteleList.Add(stele);
        }
    }

    // 检查展柜的激活状态
    protected void CheckSteleIsOpen()
    {
        // Tracks whether any stele switched on in this pass, so the activation sound plays once
        // rather than once per stele.
        bool activate = false;
        for (int i = 0; i < mMissionSteleList.Count; i++)
        {
            UI_MissionStele stele = mMissionSteleList[i];
            // Only steles that are still inactive, hold a mission, and need a difficulty at or
            // below the current one are switched on. This method never deactivates a stele. For
            // example, at difficulty 3 a stele requiring 2 turns on, while one requiring 4 waits.
            if (!stele.mActivate)
            {
                if (stele.mMissionTray != null)
                {
                    if (mCurrentmDiffiect >= stele.mDiffiect)
                    {
                        stele.SetActive(true);
                        activate = true;
                    }
                }
            }
        }

        if (activate)
        {
            // 播放点击UI音效
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_activemission);
        }
    }

    // 改变难度
    protected void ChangeDiffiect(int _diffect)
    {
        // Central update after a difficulty change: stores the value, refreshes the label,
        // activates any steles now in reach, relights the dots and replays the click effect.
        // Callers pass a value they have already checked against the maximum.
        mCurrentmDiffiect = _diffect;

        // 难度描述
        Config_Difficulty difConfig = ConfigMgr.instance.GetConfig<Config_Difficulty>(eConfigType.Difficulty, mCurrentmDiffiect);
        // The label shows the configured start bonus for this difficulty with two decimals, e.g. a
        // bonus of 1.5 displays as 1.50.
        mDifText.text = difConfig.start_bounes.ToString("f2");

        // 激活展柜
        CheckSteleIsOpen();		

		// 变换菱形
		SetDotLight(mCurrentmDiffiect);
			
        // 播放点击动画
        mClickEffect.SetActive(true);
        ToolsEx.SetObjParticleSystemEnable(true, mClickEffect);
    }

    // 开始游戏
    protected void BtnStartGameEvent()
    {
        // 播放游戏开始动画
        mEft_GameStart.SetActive(true);
        // The start is announced as a broadcast event; this page itself only plays the start
        // effect and sound.
        Event_PerPare_GameStart startGameEvent = new Event_PerPare_GameStart();
        EventInterface.BroadCastEvent(startGameEvent);

        // 播放点击UI音效
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_startgame);
    }

    // 当前点击cd
    protected void ClickCoolDown()
    {
        // Locks difficulty clicks and schedules CoolDownEndEvent 0.5 seconds later to unlock them,
        // so rapid taps cannot raise difficulty faster than one step per half second.
        mCanClick = false;
        TimeInterface.AddTimer(0.5f, CoolDownEndEvent, 1);
    }

    /// <summary>
    /// Timer callback that reopens clicks; the tick argument is not used.
    /// </summary>
    protected void CoolDownEndEvent(TimeTick _tt)
    {
        mCanClick = true;
    }

    // 点击增加难度按钮
    protected void BtnAddDifBtnEvent()
    {
        // Clicks during the cooldown are dropped entirely, including the mission and antique
        // rewards below.
        if (!mCanClick)
            return;

        mCurrentmDiffiect++;
        // Going past the configured maximum undoes the increment and opens the difficulty
        // explanation panel instead. This path sets no cooldown and gives no mission or antique.
        // For example, with a maximum of 5, a click at 5 tries 6, falls back to 5 and shows the
        // panel.
        if (mCurrentmDiffiect > mGlobalData.mGameControlData.mMaxDifficulty)
        {
            mCurrentmDiffiect--;
			MHPrePare prepareModule = ToolInterface.GetMoudleHandler<MHPrePare>();
			prepareModule.mPrePareMgr.StartSecondPanelShow(eSecondPanelType.Explain, null, eStringType.Difficult);
            return;
        }
        
        ChangeDiffiect(mCurrentmDiffiect);
        ClickCoolDown();

        // 计算要不要推出任务
        float probability = CountDatabase.Get_Diffcult_ProbabilityForMission(mCurrentmDiffiect);
        // 按概率随机推出任务
        if (UnityEngine.Random.Range(0f, 1f) < probability)
        {
            // The push chance comes from the difficulty; a probability of 0.3 pushes on roughly
            // three clicks in ten. Candidates are the remaining pool missions whose push
            // difficulty is at or below the new value.
            List<MissionTray> canActiveMap = GetUsableMissionByDif();

            if (canActiveMap.Count > 0)
            {
                // 从列表中挑出一个突出
                int index = UnityEngine.Random.Range(0, canActiveMap.Count);
                // The integer random range excludes its upper bound, so the index always lands
                // inside the candidate list.
                MissionTray mt = canActiveMap[index];

                // 推出任务
                // 1.挑选一个空的展柜进行推送
                UI_MissionStele dropStele = null;
                // An empty stele is preferred, and the first one found in list order wins.
                for (int i = 0; i < mMissionSteleList.Count; i++)
                {
                    UI_MissionStele stele = mMissionSteleList[i];
                    if (stele.mMissionTray == null)
                    {
                        dropStele = stele;
                        break;
                    }
                }
                // 2.如果没有挑出空的展柜就从激活的展柜中挑选可推出的展柜
                if (dropStele == null)
                {
                    for (int i = 0; i < mMissionSteleList.Count; i++)
                    {
                        UI_MissionStele stele = mMissionSteleList[i];
                        // Failing that, a stele is overwritten if its mission is finished (state
                        // DONE) and its own difficulty is below the chosen mission's push
                        // difficulty. If neither search finds a stele, the mission is not pushed
                        // and stays in the pool for later clicks.
                        if (stele.State == UI_MissionStele.SteleState.DONE && stele.mDiffiect < mt.mConfig.outDiff)
                        {
                            dropStele = stele;
                            break;
                        }
                    }
                }

                // 推出任务
                if (dropStele != null)
                {
                    // The stele is activated directly, without the difficulty test
                    // CheckSteleIsOpen applies. The mission then leaves the pool so it cannot be
                    // pushed twice.
                    dropStele.SetUpChest(mt);
                    dropStele.SetActive(true);

                    //任务推出后就不用再推了
                    mCanActiveMisstions.Remove(mt);
                }
            }
        }
			
        // 推出文物
        // 按难度获得文物级别
        int level = 1;
        // Antique level steps with difficulty: below 4 gives 3, 4 to 6 gives 4, 7 to 8 gives 5,
        // and anything above 8 keeps the starting 1. For example, difficulty 5 yields level 4.
        if (mCurrentmDiffiect < 4)
            level = 3;
        else if (mCurrentmDiffiect <= 6)
            level = 4;
        else if (mCurrentmDiffiect <= 8)
            level = 5;

        // 获得区域ID(可获得的文物)
        int secne = mMissionSysMgr.GetTheNewestLevel();
        // One antique is recorded per successful click, tagged with the mission manager's newest
        // level as its scene; GameStart hands the whole list to the level pre-data.
        AntiqueData antiqueData = new AntiqueData();
        antiqueData.mLevel = level;
        antiqueData.mScene = secne;
        mAntiqueList.Add(antiqueData);

        // 播放头骨爆炸动画
        mSkullOutEffect.SetActive(true);
        ToolsEx.SetObjParticleSystemEnable(true, mSkullOutEffect);

        // 获得一个飞行物
        UI_FlyItem flyItem = mGlobalData.mFlyItemSystem.CreateFlyItem();

        // The fly item starts at the skull exit node, shows the sprite for this level and scene,
        // travels to the target node, and FlyItemMoveEnd runs when it arrives.
        ToolsEx.SetGameObjectParent(flyItem.gameObject, mSkullOutPos.transform);
        flyItem.transform.position = mSkullOutPos.transform.position;
        flyItem.AntiqueShow(AntiqueData.GetSpriteName(level, secne), mSkullTargetPos.transform.position, FlyItemMoveEnd);

        // 播放点击UI音效
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_updifficult);

    }

    // 效果结束
    protected void FlyItemMoveEnd(GameObject _go)
    {
        // Reparenting keeps the arrived item under the rotate node, so it moves with that node
        // afterward.
        _go.transform.parent = mSkullRotatePos.transform;
    }

    // 按照当前难度挑选可用的任务
    protected List<MissionTray> GetUsableMissionByDif()
    {
        // Builds a new list on each call, so the caller can keep it without changing
        // mCanActiveMisstions. An empty pool or a low difficulty gives an empty list.
        List<MissionTray> missionList = new List<MissionTray>();
        for (int i = 0; i < mCanActiveMisstions.Count; i++)
        {
            MissionTray mt = mCanActiveMisstions[i];
            if (mt.mConfig.outDiff <= mCurrentmDiffiect)
            {
                missionList.Add(mt);
            }
        }
        return missionList;
    }

    // 点击提示区域购买按钮
    protected void HintClickEvent()
    {
		// Opens the shop page through the prepare module's manager when the purchase hint is
		// tapped.
		MHPrePare prepareModule = ToolInterface.GetMoudleHandler<MHPrePare>();
		prepareModule.mPrePareMgr.GoToShopPage();
    }

    // 设置提示显示状态
    protected void SetHintShow(int _state)
    {
        // State 0 hides the hint; 1 shows the area 2 variant, and any other nonzero value shows
        // the area 3 variant.
        if (_state == 0)
        {
            mBuyareahint.gameObject.SetActive(false);
        }
        else
        {
            mBuyareahint.gameObject.SetActive(true);
            // The area children are looked up under whichever language variant is currently
            // active, so both area objects are searched again on each call.
            LanguageSwitch languageSwitch = ToolsEx.FindScriptInChild<LanguageSwitch>(mBuyareahint.gameObject, "BuyareaSwitch");
            GameObject allRoot = languageSwitch.GetActiveObj();
            GameObject aera2 = ToolsEx.FindScriptInChild<Transform>(allRoot, "aera2").gameObject;
            GameObject aera3 = ToolsEx.FindScriptInChild<Transform>(allRoot, "aera3").gameObject;

            if (_state == 1)
            {
                aera2.SetActive(true);
                aera3.SetActive(false);
            }
            else
            {
                aera2.SetActive(false);
                aera3.SetActive(true);
            }
        }
    }
    // 设置所有小圆点的状态
    protected void SetAllDotEnable(bool _enable)
    {
        // Dots at an index at or beyond the maximum difficulty are forced locked, and the rest
        // take _enable. For example, with a maximum of 5, dots 0 to 4 follow the flag and dots 5
        // to 7 show locked.
        for (int i = 0; i < mDosList.Count; i++)
        {
            if (i > mGlobalData.mGameControlData.mMaxDifficulty - 1)
            {
                SetDotEnable(_enable, mDosList[i], true);
            }
            else
            {
                SetDotEnable(_enable, mDosList[i], false);
            }
        }
    }

    // 设置小圆点亮的个数
    protected void SetDotLight(int _number)
    {
        for (int i = 0; i < mDosList.Count; i++)
        {
            bool dotLock = false;
            if (i > mGlobalData.mGameControlData.mMaxDifficulty - 1)
            {
                dotLock = true;
            }


            // The first _number dots light and the rest go dark, with the same lock rule as
            // SetAllDotEnable. For example, difficulty 3 with maximum 5 lights dots 0 to 2,
            // darkens 3 to 4 and locks 5 to 7; difficulty 0 lights none.
            if (i < _number)
            {
                SetDotEnable(true, mDosList[i], dotLock);
            }
            else
            {
                SetDotEnable(false, mDosList[i], dotLock);
            }
        }
    }

    // 设置单个小圆点的状态
    protected void SetDotEnable(bool _enable, GameObject _root, bool _lock)
    {
        // Each dot has three child icons and exactly one is shown; the lock flag overrides
        // _enable.
        GameObject lightIcon = ToolsEx.FindScriptInChild<Transform>(_root, "DianLight").gameObject;
        GameObject downIcon = ToolsEx.FindScriptInChild<Transform>(_root, "DianDown").gameObject;
        GameObject lockIcon = ToolsEx.FindScriptInChild<Transform>(_root, "DianLock").gameObject;

        if (_lock)
        {
            lockIcon.SetActive(true);
            lightIcon.SetActive(false);
            downIcon.SetActive(false);
        }
        else
        {
            lockIcon.SetActive(false);
            lightIcon.SetActive(_enable);
            downIcon.SetActive(!_enable);
        }
    }

    public override void Init(GameObject _root, PrepareSceneStamp _stamp)
    {
        // base.Init must run first because mRoot, where every lookup below starts, comes from it.
        base.Init(_root, _stamp);
        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();

        mPageRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "AltarStage").gameObject;

        mMissionPos = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "MissionPos").gameObject;

        mAddDifBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mPageRoot, "AltarBtn");
        mStartBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mPageRoot, "StartBtn");

        mDifText = ToolsEx.FindScriptInChild<tk2dTextMesh>(mPageRoot, "DifTestText");

        mCanActiveMisstions = new List<MissionTray>();

        mSkullOutPos = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "SkullOutPos").gameObject;
        mSkullTargetPos = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "SkullTargetPos").gameObject;
        mSkullRotatePos = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "SkullRotatePos").gameObject;
        mClickEffect = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "ClickEffect").gameObject;
        mSkullOutEffect = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "SkullOutEffect").gameObject;
        mEft_GameStart = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "Eft_GameStart").gameObject;
        mBuyareahint = ToolsEx.FindScriptInChild<tk2dUIItem>(mPageRoot, "Buyareahint");
        // The hint starts hidden and is only shown by CheckHint when its conditions hold.
        mBuyareahint.gameObject.SetActive(false);

        mDoorList = new List<GameObject>();
        GameObject doorBack = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "DoorBack").gameObject;
        // Three door objects named with suffixes 1 to 3 are collected in order; SetDoorShow
        // indexes them by level.
        for (int i = 0; i < 3; i++)
        {
            GameObject door = ToolsEx.FindScriptInChild<Transform>(doorBack, "door_L" + (i + 1)).gameObject;
            mDoorList.Add(door);
        }

        mDosList = new List<GameObject>();
        GameObject dotsBack = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "Dots").gameObject;
        // Eight difficulty dots are collected in order, so dot i stands for difficulty step i + 1
        // in SetDotLight.
        for (int i = 0; i < 8; i++)
        {
            GameObject dot = ToolsEx.FindScriptInChild<Transform>(dotsBack, "UI_DiffPot" + (i + 1)).gameObject;
            mDosList.Add(dot);
        }

        GameObject progressRoot = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "ProgressRoot").gameObject;
        mProgressbar = ToolsEx.FindScriptInChild<tk2dUIProgressBar>(progressRoot, "ProgressBar");

        mClickEffect.SetActive(false);
        mSkullOutEffect.SetActive(false);
        mEft_GameStart.SetActive(false);

        mAddDifBtn.OnClick += BtnAddDifBtnEvent;
        // The button's own click sound is turned off because BtnAddDifBtnEvent plays a difficulty
        // sound itself.
        mAddDifBtn.mPlaySound = false;
        mBuyareahint.OnClick += HintClickEvent;

        // mCurrentmDiffiect has not been assigned yet, so this reads the config for its default
        // value of zero.
        Config_Difficulty difConfig = ConfigMgr.instance.GetConfig<Config_Difficulty>(eConfigType.Difficulty, mCurrentmDiffiect);
        mDifText.text = difConfig.start_bounes.ToString("f2");
        mStartBtn.OnClick += BtnStartGameEvent;

        // The mission manager must be cached before SetUpConfig and SetDoorShow below, which both
        // read it.
        mMissionSysMgr = mGlobalData.mMissionSystemMgr;

        mCanClick = true;

        mAntiqueList = new List<AntiqueData>();

        SetAllDotEnable(false);
        // Order matters here: steles must exist before SetUpConfig fills them, and they need
        // missions before CheckSteleIsOpen can activate any.
        CreateStele();

        SetUpConfig();

        CheckSteleIsOpen();

        SetDoorShow();

        // Area icons are only found here, so SetAera in Active depends on Init having completed.
        SetUpAeraIcon();
    }

    // 初始化加载区域ICON
    protected void SetUpAeraIcon()
    {
        mAreaIcon = ToolsEx.FindScriptInChild<Transform>(mPageRoot, "AreaIcon").gameObject;
        mAeraList = new List<GameObject>();
        GameObject aera1 = ToolsEx.FindScriptInChild<Transform>(mAreaIcon, "Aera1").gameObject;
        mAeraList.Add(aera1);
        GameObject aera2 = ToolsEx.FindScriptInChild<Transform>(mAreaIcon, "Aera2").gameObject;
        mAeraList.Add(aera2);
        GameObject aera3 = ToolsEx.FindScriptInChild<Transform>(mAreaIcon, "Aera3").gameObject;
        mAeraList.Add(aera3);
        GameObject aeraend = ToolsEx.FindScriptInChild<Transform>(mAreaIcon, "Aeraend").gameObject;
        mAeraList.Add(aeraend);
    }

    // 设置区域图标显示
    protected void SetAera(int _area)
    {
        // All four icons are hidden first so exactly one stays visible. Values 1 to 3 pick their
        // own icon, and any other value, including 0, shows the end icon.
        for (int i = 0; i < mAeraList.Count; i++)
        {
            mAeraList[i].SetActive(false);
        }

        switch (_area)
        {
            case 1:
                mAeraList[0].SetActive(true);
                break;
            case 2:
                mAeraList[1].SetActive(true);
                break;
            case 3:
                mAeraList[2].SetActive(true);
                break;
            default:
                mAeraList[3].SetActive(true);
                break;
        }
    }

    // 设置门的显示
    protected void SetDoorShow()
    {
        int level = mMissionSysMgr.GetTheNewestLevel();
        for (int i = 0; i < mDoorList.Count; i++)
        {
            mDoorList[i].SetActive(false);
        }
        // Newest levels 1 to 3 map to door indexes 0 to 2, clamped at both ends: level 0 shows the
        // first door and level 5 shows the third.
        int theIndex = level - 1;
        if (theIndex < 0)
            theIndex = 0;
        if (theIndex > mDoorList.Count - 1)
            theIndex = mDoorList.Count - 1;
        mDoorList[theIndex].SetActive(true);
    }

    /// <summary>
    /// Runs when a guide animation ends. If the saved step is 2 at that moment, as it is right
    /// after HandleGuide shows step 1, it chains straight into step 2, advances the step to 3 and
    /// saves, so steps 1 and 2 play back to back.
    /// </summary>
    protected void GuideEndEvent()
    {
        if(mGlobalData.mGameSaveData.mGuide == 2 && mGuideAnimator!= null)
        {
            mGuideAnimator.StartToShow(2, GuideEndEvent);
            mGlobalData.mGameSaveData.mGuide++;
            mGlobalData.SaveData();
            return;
        }
    }

    public override void HandleGuide(GuideAnimator _guideAnimator)
    {
        mGuideAnimator = _guideAnimator;

        GameObject theGameObject = null;
        Vector3 thePos = Vector3.zero;

        // Steps 1 to 3 each show the matching guide animation, then advance and save the step
        // before returning. Each call therefore plays at most one step, and a restart resumes at
        // the next one.
        if (mGlobalData.mGameSaveData.mGuide == 1)
        {
            _guideAnimator.StartToShow(1, GuideEndEvent);
            mGlobalData.mGameSaveData.mGuide += 1;
            mGlobalData.SaveData();
            return;
        }
        if (mGlobalData.mGameSaveData.mGuide == 2)
        {
            _guideAnimator.StartToShow(2, GuideEndEvent);
            mGlobalData.mGameSaveData.mGuide += 1;
            mGlobalData.SaveData();
            return;
        }
        if (mGlobalData.mGameSaveData.mGuide == 3)
        {
            _guideAnimator.StartToShow(3, GuideEndEvent);
            mGlobalData.mGameSaveData.mGuide += 1;
            mGlobalData.SaveData();
            return;
        }

        if (theGameObject != null)
        {
            mGuideAnimator.StartToShow(mGlobalData.mGameSaveData.mGuide, GuideEndEvent);
            Vector3 relatePos = GetRelatePos(thePos);
            theGameObject.transform.position = relatePos;
            Vector3 newLocalPos = theGameObject.transform.localPosition;
            newLocalPos.z = -5.0f;
            theGameObject.transform.localPosition = newLocalPos;
            mGlobalData.mGameSaveData.mGuide++;
            mGlobalData.SaveData();
        }
    }

    /// <summary>
    /// Carries a position from the main camera's space to the UI camera's by keeping its offset
    /// from the camera. For example, a main camera at (0,0,-10) and a point at (2,1,0) give an
    /// offset of (2,1,10); with the UI camera at (100,0,-10) the result is (102,1,0).
    /// </summary>
    protected Vector3 GetRelatePos(Vector3 _pos)
    {
        Vector3 offset = _pos - mGlobalData.mMainCamera.transform.position;
        offset = mGlobalData.mUICamera.transform.position + offset;
        return offset;
    }

    // 模块激活
    public override void Active()
    {
        // The pool of pushable missions is rebuilt from the treasure missions on every activation.
        // A mission qualifies only with a non-negative state, a current condition, and a condition
        // of the level type.
        mCanActiveMisstions.Clear();
        List<MissionTray> treasureMissionList = mMissionSysMgr.mTreasureMission;
        for (int i = 0; i < treasureMissionList.Count; i++)
        {
            MissionTray mt = treasureMissionList[i];
            // 符合条件的任务可以被推出
            if (mt.mMissionState < 0) continue;
            if (mt.mCurrectCondition == null) continue;
            if (mt.mCurrectCondition.type == (int)eMissionConditionType.Level)
            {
                mCanActiveMisstions.Add(mt);
            }
        }

        // 检查是否需要提示购买区域
        CheckHint();

		SetDotLight(mCurrentmDiffiect);
        // The progress bar shows the mission manager's completion rate for the newest level, and
        // the area icon follows that level.
        mProgressbar.Value = mMissionSysMgr.GetNewestLevelsRate();

        SetAera(mMissionSysMgr.GetTheNewestLevel());
    }

    // 模块暂停
    public override void Sleep()
    {

    }

    // 模块销毁
    public override void Destory()
    {

    }

    // 开启新区域调用
    public override void OpenArea()
    {
        // Places each uncompleted mission not already shown (matched by config id) into the first
        // empty stele; if no stele is empty, the mission is skipped.
        List<MissionTray> missionList = mMissionSysMgr.mUnCompleteMission;
        for (int i = 0; i < missionList.Count; i++)
        {
            MissionTray mt = missionList[i];
            // 检查该任务是否已经在列表中
            bool isIn = false;
            for (int j = 0; j < mMissionSteleList.Count; j++)
            {
                MissionTray inMt = mMissionSteleList[j].mMissionTray;
                if (inMt != null)
                {
                    if (inMt.mConfig.id == mt.mConfig.id)
                    {
                        isIn = true;
                        break;
                    }
                }
            }

            // 如果不在列表中检组找空位置添加进来
            if (!isIn)
            {
                for (int j = 0; j < mMissionSteleList.Count; j++)
                {
                    MissionTray inMt = mMissionSteleList[j].mMissionTray;
                    if (inMt == null)
                    {
                        mMissionSteleList[j].SetUpChest(mt);
                        break;
                    }
                }
            }
        }

        // New missions may now meet the current difficulty, and the newest level may have changed,
        // so steles and doors are refreshed.
        CheckSteleIsOpen();

        SetDoorShow();
    }

    // 开始游戏时调用
    public override void GameStart()
    {
        LevelPreData preDate = mGlobalData.mLevelPreData;
        // 新手引导任务
        int maintype = -1;
        // A stele holding a main-type-0 mission sets the level and the guide index; if several do,
        // the last one in stele order wins. A guide index is taken only when value3 is positive.
        int guideType = 0;
        // 收集活跃列表
        for (int i = 0; i < mMissionSteleList.Count; i++)
        {
            UI_MissionStele mMissionStele = mMissionSteleList[i];
            if (mMissionStele.mMissionTray != null)
            {
                if (mMissionStele.mMissionTray.mConfig.maintype == 0)
                {
                    maintype = mMissionStele.mMissionTray.mConfig.mainLev;
                    if (mMissionStele.mMissionTray.mConfig.value3 > 0)
                    {
                        guideType = (int)mMissionStele.mMissionTray.mConfig.value3;
                    }
                }

                // Only activated steles send their missions to the level; inactive ones are left
                // out.
                if(mMissionStele.mActivate)
                    preDate.mMissions.Add(mMissionStele.mMissionTray);
            }
        }

        // 文物信息提取
        preDate.mAntiqueList.Clear();
        // The antique list is copied into the pre-data and then cleared, so the next session
        // starts collecting from empty.
        for (int i = 0; i < mAntiqueList.Count; i++)
        {
            preDate.mAntiqueList.Add(mAntiqueList[i]);
        }
        mAntiqueList.Clear();
        // With no main-type-0 mission, the level falls back to the newest level from the mission
        // manager.
        if (maintype == -1)
        {
            // 发送to开启新AREA
            maintype = mMissionSysMgr.GetTheNewestLevel();
        }

        preDate.mNewestLevel = maintype;
        preDate.mSeletDifficult = mCurrentmDiffiect;
        preDate.mNewGuideIndex = guideType;
    }
}
