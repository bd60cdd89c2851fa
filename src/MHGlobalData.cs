/*
 * Sets up and holds the game-wide state for the running stage. Initialize finds the cameras and
 * launch settings in the scene and creates the sound, effect and fly-item systems. It then reads
 * the saved sound switches, picks the language, shows the letterbox panels and hooks the purchase
 * callback. LoadSaveData fills mGameSaveData from the save file, or builds a fresh one, and hands
 * it to the mission and skill managers. SetInitialSkillValue turns the player's best skills into
 * limits in mGameControlData, and SaveData copies runtime values back before writing the file.
 */
using UnityEngine;
using System;
using LitJson;
public class MHGlobalData : ModuleHandlerBase
{

    public GameObject mCameraRoot;
    public tk2dCamera mMainCamera;
    public tk2dCamera mFarCamera;
    /// <summary>
    /// Stays null until CreateADSimaple runs.
    /// </summary>
    public ADSampleMgr mADSampleMgr = null;
    public tk2dCamera mUICamera;
    public GameObject mDisplayRoot;
    public ManualData mManualData = null;
    public TestLaunch mTestDatas = null;
    public SoundManager mSoundMgr = null;
    public EffectFactory mEftFactory = null;
    /// <summary>
    /// Stays null until InitLoadBlackSmoke runs.
    /// </summary>
    public LoadBlackSmoke mLoadSmoke = null;
    public FlyItemSystem mFlyItemSystem = null;
    //数据部分{
    public LevelPreData mLevelPreData = new LevelPreData();
    /// <summary>
    /// Nothing in this class assigns it.
    /// </summary>
    public GameRunData mGameReturnData = null;
    public GameControlData mGameControlData = new GameControlData();
    public MissionSystemMgr mMissionSystemMgr = new MissionSystemMgr();
    public SkillSystemMgr mSkillSystemMgr = new SkillSystemMgr();
    /// <summary>
    /// Stays null until LoadSaveData or ResetSaveData runs, and SaveData and OpenAeraFormBuy read
    /// it without a check.
    /// </summary>
    public GameSaveData mGameSaveData = null;
    /// <summary>
    /// Kept as an int to match the stored preference: any value above 0 means on.
    /// </summary>
    public int mIsSoundOn = 0;
    public int mIsSoundEftOn = 0;
    public bool mWarnFirstBuySkill = false;
    //}
    public eLanguageStr mLanguage = eLanguageStr.Chinese;

    /// <summary>
    /// The sound manager is created and initialised before SetSoundSwitch and SetSoundEftSwitch,
    /// which write into it. The fly-item system is created here, so InitFlyItemRes only works after
    /// Initialize.
    /// </summary>
    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        //数据初始化------
        mCameraRoot = GameObject.Find("MainCameraRoot");
        ToolsEx.Assert(mCameraRoot, "主相机节点不存在");
        mMainCamera = ToolsEx.FindScriptInChild<tk2dCamera>(mCameraRoot, "MainCamera");
        ToolsEx.Assert(mMainCamera, "主相机不存在");
        // Unlike the main camera and launch object, a missing UICamera object is not asserted and
        // fails at GetComponent.
        GameObject mFarCameraObj = GameObject.Find("FarCamera");
        mFarCamera = mFarCameraObj.GetComponent<tk2dCamera>();
        ToolsEx.Assert(mFarCamera, "far相机不存在");
        GameObject mLaunchObj = GameObject.Find("Launch");
        mManualData = mLaunchObj.GetComponent<ManualData>();
        ToolsEx.Assert(mManualData, "Launch不存在");
        mTestDatas = mLaunchObj.GetComponent<TestLaunch>();
        GameObject mUiCameraObj = GameObject.Find("UICamera");
        mUICamera = mUiCameraObj.GetComponent<tk2dCamera>();
        // A new root object for runtime display content; PrePareMgr parents its scene under it.
        mDisplayRoot = new GameObject();
        mDisplayRoot.name = "Display";
        ToolsEx.SetGameObjectParent(mDisplayRoot, null);



        mSoundMgr = new SoundManager();
        mSoundMgr.Init();
        // The default of 1 turns both sound channels on when no preference has been stored yet.
        mIsSoundOn = PlayerPrefsTool.GetData(ePrefsKey.SoundSwitch, 1);
        mIsSoundEftOn = PlayerPrefsTool.GetData(ePrefsKey.SoundEftSwitch, 1);
        SetSoundSwitch(mIsSoundOn);
        SetSoundEftSwitch(mIsSoundEftOn);
        mEftFactory = new EffectFactory();
        mEftFactory.Init();
        mFlyItemSystem = new FlyItemSystem();
        mFlyItemSystem.Init(mUICamera, mCameraRoot);
        mLevelPreData.Reset();


        ResNameTable.FillName();
      

        GameCenterManager.GetInstance().Start();

        InitLanguage();

        CheckResolution();

        InitPurchase();

        NoxSDK.instance.Native_Init();
    }
    //语言相关
    public void InitLanguage()
    {
        if (mManualData.mForceLanguage == eLanguageStr.None)
        {
            mLanguage = eLanguageStr.English;
            string initLanage = Application.systemLanguage.ToString();
            if (initLanage == "ChineseSimplified" || initLanage == "Chinese")
                mLanguage = eLanguageStr.Chinese;
        }
        else
            mLanguage = mManualData.mForceLanguage;
    }

    //内购
    public void InitPurchase()
    {
        // The SDK reports an integer commodity, which is cast to eStoreCommodity and broadcast as
        // a purchase event.
        NoxSDK.instance.mPurchaseSucceed = _type => EventInterface.BroadCastEvent(new Event_Purchase_BuySucceed() { mStoreCommodity = (eStoreCommodity)_type });
    }


    /// <summary>
    /// Values from -10 to 10 show no panel. Above 10 the top/bottom block is shown, below -10 the
    /// left/right block. Panels are only switched on here, never off.
    /// </summary>
    public void CheckResolution()
    {
        if (DisplayTool.mAddResolution > 10)
        {
            Transform mUI_UpDownBlockPanel = ToolsEx.FindScriptInChild<Transform>(mUICamera.gameObject, "UI_UpDownBlock");
            if (mUI_UpDownBlockPanel != null)
                mUI_UpDownBlockPanel.gameObject.SetActive(true);
        }
        else if (DisplayTool.mAddResolution < -10)
        {
            Transform mUI_LeftRightBlockPanel = ToolsEx.FindScriptInChild<Transform>(mUICamera.gameObject, "UI_LeftRightBlock");
            if (mUI_LeftRightBlockPanel != null)
                mUI_LeftRightBlockPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Copies the given template under the UIRoot child of the UI camera and lets LoadBlackSmoke
    /// drive that copy.
    /// </summary>
    public void InitLoadBlackSmoke(GameObject _instance)
    {

        GameObject mLoadBlackSmokeObj = GameObject.Instantiate(_instance) as GameObject;
        GameObject mUIRoot = ToolsEx.FindScriptInChild<Transform>(mUICamera.gameObject, "UIRoot").gameObject;
        ToolsEx.SetGameObjectParent(mLoadBlackSmokeObj, mUIRoot.transform);
        mLoadSmoke = new LoadBlackSmoke();
        mLoadSmoke.Init(mLoadBlackSmokeObj);

    }


    /// <summary>
    /// The prefab comes from MHGlobalRes's loading cache, so that resource must already be loaded.
    /// The copy sits at the scene root, outside the display root.
    /// </summary>
    public void CreateADSimaple()
    {
        MHGlobalRes mGlbaleRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
        GameObject mADampleRes = mGlbaleRes.LoadingCache.GetRes(ResNameTable.Animation_Prefab_SampleData) as GameObject;
        GameObject mADSampleObj = GameObject.Instantiate(mADampleRes) as GameObject;
        ToolsEx.SetGameObjectParent(mADSampleObj, null);
        mADSampleMgr = new ADSampleMgr();
        mADSampleMgr.Create(mADSampleObj);
    }

    /// <summary>
    /// Reads the fly-item template from MHGlobalRes's common stuff, so it needs both Initialize and
    /// the loaded common resources.
    /// </summary>
    public void InitFlyItemRes()
    {
        MHGlobalRes mGlobaleRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
        GameObject mFlyItem = mGlobaleRes.GetCommonObj(eCommonObjs.FlyItem);
        mFlyItemSystem.SetFlyItemTemp(mFlyItem);
    }

    /// <summary>
    /// Comparison for sorting cameras by ascending depth: returns positive when _a is deeper,
    /// negative when shallower, and 0 on equal depth.
    /// </summary>
    private int SortCameraByDepth(tk2dCamera _a, tk2dCamera _b)
    {
        if (_a.ScreenCamera.depth > _b.ScreenCamera.depth)
            return 1;
        else if (_a.ScreenCamera.depth < _b.ScreenCamera.depth)
            return -1;
        return 0;
    }

    //设置BGM-----------
    public void SetSoundSwitch(int _isOn)
    {
        // Stores the raw value, so a call with 5 saves 5 and still counts as on, while 0 or a
        // negative value turns music off.
        mIsSoundOn = _isOn;
        mSoundMgr.bgmSwitch = mIsSoundOn > 0 ? true : false;
        PlayerPrefsTool.SetData(ePrefsKey.SoundSwitch, _isOn);
    }

    public void SetSoundEftSwitch(int _isOn)
    {
        mIsSoundEftOn = _isOn;
        mSoundMgr.eftSwitch = mIsSoundEftOn > 0 ? true : false;
        PlayerPrefsTool.SetData(ePrefsKey.SoundEftSwitch, _isOn);
    }

    //播放音乐
    public AudioMono PlayPartAudio(eSoundPart _part, SpriteStampBase _base, bool _isLoop = false)
    {
        // A missing config prefab or SoundStamp is logged as an error. A sound part with no case,
        // or an empty slot, returns null without a log.
        GameObject mConfigPrefab = _base.mConfigPrefabe;
        if (mConfigPrefab == null)
        {
            Debug.LogError("没有找到配置");
            return null;
        }
        SoundStamp soundStamp = mConfigPrefab.GetComponent<SoundStamp>();
        if (soundStamp == null)
        {
            Debug.LogError("没有找到音乐配置");
            return null;
        }
        GameObject audio = null;
        switch (_part)
        {
            case eSoundPart.AttackSound:
                audio = soundStamp.mAttackSound;
                break;
            case eSoundPart.Backsound1:
                audio = soundStamp.mBacksound1;
                break;
            case eSoundPart.ShootSound:
                audio = soundStamp.mShootSound;
                break;
            case eSoundPart.TriggerSound:
                audio = soundStamp.mTriggerSound;
                break;
        }
        if (audio == null)
            return null;
        return mSoundMgr.PlayAudioExternal(audio, _isLoop);
    }

    //播放共同音乐
    public AudioMono PlayAudio(eSoundPlay _sound, bool isloop = false)
    {
        // The enum member's name is the key passed to the sound manager, so names must match its
        // effect names.
        return mSoundMgr.PlaySoundEffect(_sound.ToString(), isloop);
    }

    //重置存档
    public void ResetSaveData()
    {
        // Builds a new save, fills the mission record with an empty tray and the skills with the
        // defaults, and writes it at once. The next load then finds a file.
        mGameSaveData = new GameSaveData();
        mGameSaveData.DestoryToReset();
        mGameSaveData.mCompleteTreasureMission = mMissionSystemMgr.GetEmptySaveTray();
        mGameSaveData.mSkills = mSkillSystemMgr.GetDefultSkill();
        SaveSystem.instance.SaveFile(mGameSaveData);
    }

    public void LoadSaveData()
    {
        // Both configs are set up before the save is read or reset, so either branch below runs
        // after them.
        mMissionSystemMgr.SetUpConfig();
        mSkillSystemMgr.SetUpConfig();
        string mSaveDataStr = SaveSystem.instance.LoadFile();
        GameSaveData mResultObj = null;
        // An empty string from LoadFile is treated as having no save.
        if (mSaveDataStr == String.Empty)
        { 
            ResetSaveData();
        }
        else
        {
            mResultObj = JsonMapper.ToObject<GameSaveData>(mSaveDataStr);
            mGameSaveData = mResultObj;
        }
        // LoadCheck runs on both the new and the loaded save, before the managers receive it.
        mGameSaveData.LoadCheck();
        mMissionSystemMgr.LoadSaveData(mGameSaveData);
        mSkillSystemMgr.LoadSaveData(mGameSaveData);
        // The sun badge count lives in mGameControlData while playing and is copied back into the
        // save by SaveData.
        mGameControlData.mSunBadge = mGameSaveData.mSunBadge;
        SetInitialSkillValue();
        if (mManualData.mOpenMainMission == true)
        {
            // A ManualData test switch that jumps missions to the configured area and group after
            // loading.
            mMissionSystemMgr.JumpToSceneGroupTest(mManualData.mAera, mManualData.mGroup);
        }
    }

    public void GainOneSkill(int _skillid)
    {
        SkillSingleTray mResultTry = mSkillSystemMgr.GainOneSkill(_skillid);
        // Limits are recomputed before the event goes out, so listeners already see the new
        // values.
        SetInitialSkillValue();
        Event_Skill_GetSkill e_GetSkill = new Event_Skill_GetSkill();
        e_GetSkill.mGetSkill = mResultTry;
        EventInterface.BroadCastEvent(e_GetSkill);

    }

    public void SetInitialSkillValue()
    {
        // Each limit is the highest owned skill's value1 in that group, else the fallback. For
        // example, with no SunBadgeLimite skill owned, mMaxSunBadge is 10000. A value1 of 3.7
        // would be cut to 3 by the int cast.
        mGameControlData.mMaxDifficulty = (int)GetSkillValue1(eSkillConfig.DifficultyBreak, 2);
        mGameControlData.mSkillOutAmout = (int)GetSkillValue1(eSkillConfig.MaxSkillOut, 2);
        mGameControlData.mItemBuyAmout = (int)GetSkillValue1(eSkillConfig.MaxItemBuy, 1);
        mGameControlData.mMaxSunBadge = (int)GetSkillValue1(eSkillConfig.SunBadgeLimite, 10000);
        mGameControlData.mMoreAntiqueLevel = (int)GetSkillValue1(eSkillConfig.MoreAntique, 0);
        mGameControlData.mSurpriseLevel = (int)GetSkillValue1(eSkillConfig.Surprise, 0);
    }

    public float GetSkillValue1(eSkillConfig _skillconfig,float _defult = 0)
    {
        // Returns the fallback only when the group tray has no highest skill; the tray itself is
        // used without a null check.
        SkillGroupTray mTry = mSkillSystemMgr.GetSkillGroupTray(_skillconfig);
        SkillSingleTray st = mTry.GetTheHighSkill();
        if (st != null)
        {
            return (float)st.mConfig.value1;
        }
        else
            return _defult;
    }

    /// <summary>
    /// Needs mGameSaveData from LoadSaveData or ResetSaveData first. Runtime values are copied in
    /// before SaveFile, so the file matches the current state.
    /// </summary>
    public void SaveData()
    {
        mGameSaveData.mSunBadge = mGameControlData.mSunBadge;
        mGameSaveData.mNewestScene = mMissionSystemMgr.mNewestScene;
        mGameSaveData.mNewestGroup = mMissionSystemMgr.mNewestGroup;
        mGameSaveData.mCompleteTreasureMission = mMissionSystemMgr.GetSaveTray();
        mGameSaveData.mSkills = mSkillSystemMgr.GetSaveSkill();
        SaveSystem.instance.SaveFile(mGameSaveData);
    }

    public void OpenAeraFormBuy(int _Aera)
    {
        
        // Area 1 marks the second scene bought and area 2 the third. Any other value sets no flag
        // but still opens the area and broadcasts. The flag reaches disk only on the next
        // SaveData.
        if (_Aera == 1)
        {
            mGameSaveData.mIsBuySecne2 = 1;


        }
        else if (_Aera == 2)
        {
            mGameSaveData.mIsBuySecne3 = 1;

        }
        mMissionSystemMgr.OpenAreaHandler(_Aera);
        Event_Game_OpenArea e_OpenArea = new Event_Game_OpenArea();
        EventInterface.BroadCastEvent(e_OpenArea);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Destory()
    {
        base.Destory();
    }


}
