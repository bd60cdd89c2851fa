/*
 * Runs the opening logo stage while the shared global resources load. Initialize shows the UI_Logo
 * objects. Start queues config tables, music, audio and common prefabs into the global loading
 * cache, requests them with ResBack as the callback and starts a 3.5 second tick. The switch to
 * the stage named Start needs two things: WaitTime counts two ticks (3.5 s, then 2 s after hiding
 * LorvitorPic), and ResBack sets mIsLoadOver. CountDownOver runs from both paths, so whichever
 * finishes last triggers the switch.
 */
using UnityEngine;
using System;

public class StageLogo : NormalStageBase {

    /// <summary>
    /// Number of finished logo ticks; the stage may leave once this reaches 2.
    /// </summary>
    protected int mCountState;
    protected bool mIsLoadOver;
    protected UnityEngine.GameObject mLogoRoot;
    protected UnityEngine.SpriteRenderer mSpriteRender;
    protected MHGlobalRes mGlobalRes;
    protected ValueTween mValue;
    protected TimeTick mTimetick;
    protected UnityEngine.GameObject mLorvitorLogo;

	public StageLogo() : base(eStageTable.Logo.ToString())
	{
	}

    public override void Initialize()
	{
        base.Initialize();

        mGlobalRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();

        MHGlobalData globalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        globalData.mGameControlData.mGameTopMode = eGameTopMode.Show;

        GameObject root = UnityEngine.GameObject.Find("UIRoot");
        // The logo objects are looked up by name under the scene's UIRoot, so those child names
        // must exist.
        mLogoRoot = root.FindScriptInChild<Transform>("UI_Logo").gameObject;
        mLogoRoot.SetActive(true);
        GameObject logoPic = mLogoRoot.FindScriptInChild<Transform>("LogoRoot").gameObject;
        mSpriteRender = logoPic.GetComponent<SpriteRenderer>();

        mLorvitorLogo = mLogoRoot.FindScriptInChild<Transform>("LorvitorPic").gameObject;
        mLorvitorLogo.SetActive(true);

        mCountState = 0;
        mIsLoadOver = false;
	}

    protected void BtnGameStartEvent()
    {
    }

    public override void Start()
    {
        base.Start();
        PreLoadRes();
        PreLoadGobleRes(mGlobalRes.LoadingCache);
        // Loads everything queued in the global cache and reports back through ResBack.
        Interface.Call(new ITS_Resource_RequestLocal()
        {
            mResTable = mGlobalRes.LoadingCache.mResTable,
            mCallBack = ResBack
        });
        mTimetick = new TimeTick();
        // The first logo phase lasts 3.5 seconds; WaitTime re-arms the same tick for a 2 second
        // second phase.
        mTimetick.Init(3.5f, WaitTime, 1, false);
        mTimetick.Start();
    }

    public void ResBack(ResourceLocalRequest _request)
    {
        // The request must be stored and the dictionary built before any GetRes call below.
        mGlobalRes.LoadingCache.mResRequest = _request;
        mGlobalRes.LoadingCache.InitDictionary();
        // Configs and sounds are registered before the save data step. The common effect and
        // material maps come from prefabs queued in PreLoadGobleRes.
        ResourceLoad_Config();
        ResourceLoad_Sound();
        ResourceLoad_DataSetUp();
        MHGlobalData globalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        globalData.CreateADSimaple();
        globalData.InitFlyItemRes();
        EffectMapStamp commonMap = mGlobalRes.LoadingCache
            .GetScript<EffectMapStamp>(ResNameTable.Effect_Prefab_EftCommon);
        globalData.mEftFactory.SetUpCommonEft(commonMap);
        MatrialMapStamp materialMap = mGlobalRes.LoadingCache
            .GetScript<MatrialMapStamp>(ResNameTable.Matrial_Prefab_MaterialMap);
        globalData.mEftFactory.SetUpMaterialMap(materialMap);
        globalData.InitLoadBlackSmoke(mGlobalRes.GetCommonObj(eCommonObjs.BlackSmokeTransition));
        mIsLoadOver = true;
        // If both ticks have already fired, the stage switches here; otherwise WaitTime switches
        // after the second tick.
        CountDownOver();
    }

    protected void CountDownOver()
    {
        // Both counters are reset after switching so a later call cannot request the switch again.
        // For example, a load that finishes at 2 s waits, and the second tick at 5.5 s switches; a
        // load that finishes at 7 s switches at once from ResBack.
        if (mCountState >= 2 && mIsLoadOver)
        {
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Start.ToString());
            mCountState = 0;
            mIsLoadOver = false;
        }
    }

    protected void WaitTime(TimeTick _tt)
    {
        mCountState++;
        // Only the first tick hides the second logo and re-arms the timer, so mCountState ends at
        // 2.
        if (mCountState == 1)
        {
            mLorvitorLogo.SetActive(false);
            mTimetick.Init(2.0f, WaitTime, 1, false);
            mTimetick.Start();
        }
        CountDownOver();
    }

    protected void TimeUpdate(float _value, bool isDone)
    {
        mSpriteRender.material.SetFloat("_Alpha", _value);
        if (isDone)
        {
            ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Start.ToString());
        }
    }

    /// <summary>
    /// Queues the shared role, animation, effect, stuff and material prefabs, each under its own
    /// name as its key.
    /// </summary>
    private void PreLoadGobleRes(LoadResCache _cache)
    {
        _cache.AddLocal(ResNameTable.Role_Prefab_MainRoleM, ResNameTable.Role_Prefab_MainRoleM);
        _cache.AddLocal(ResNameTable.Role_Prefab_MainRoleW, ResNameTable.Role_Prefab_MainRoleW);
        _cache.AddLocal(ResNameTable.Role_Prefab_PlayerPair, ResNameTable.Role_Prefab_PlayerPair);

        _cache.AddLocal(ResNameTable.Animation_Prefab_SampleData, ResNameTable.Animation_Prefab_SampleData);
        _cache.AddLocal(ResNameTable.Effect_Prefab_EftCommon, ResNameTable.Effect_Prefab_EftCommon);
        _cache.AddLocal(ResNameTable.Stuff_Prefab_CommonStuff, ResNameTable.Stuff_Prefab_CommonStuff);
        _cache.AddLocal(ResNameTable.Matrial_Prefab_MaterialMap, ResNameTable.Matrial_Prefab_MaterialMap);
    }

    public override void Update()
    {
        base.Update();
        // The ticks only fire when this stage update pumps them.
        if (mValue != null)
        {
            mValue.Update();
        }
        if (mTimetick != null)
        {
            mTimetick.Update();
        }
    }

    public override void Destory()
    {
        base.Destory();
        GameObject.Destroy(mLogoRoot);
        mSpriteRender = null;
        mGlobalRes = null;
        mValue = null;
        if (mTimetick != null)
        {
            mTimetick.Destory();
        }
        mTimetick = null;
    }

    /// <summary>
    /// Music and audio are queued from the same ResNameTable lists that ResourceLoad_Sound walks,
    /// so every name it asks for has been loaded.
    /// </summary>
    private void PreLoadRes()
    {
        LoadResCache cache = mGlobalRes.LoadingCache;
        cache.AddLocal(ResNameTable.Config_Config_Condition, ResNameTable.Config_Config_Condition);
        cache.AddLocal(ResNameTable.Config_Config_Mission, ResNameTable.Config_Config_Mission);
        cache.AddLocal(ResNameTable.Config_Config_Skill, ResNameTable.Config_Config_Skill);
        cache.AddLocal(ResNameTable.Config_Config_Difficulty, ResNameTable.Config_Config_Difficulty);

        //Music
        for (int i = 0; i < ResNameTable.mG_Music.Count; i++)
        {
            string musicRes = ResNameTable.mG_Music[i];
            cache.AddLocal(musicRes, musicRes);
        }

        //Audio
        for (int i = 0; i < ResNameTable.mG_Audio.Count; i++)
        {
            string audioRes = ResNameTable.mG_Audio[i];
            cache.AddLocal(audioRes, audioRes);
        }
    }

    private void ResourceLoad_Sound()
    {
        MHGlobalData hData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        //注册声音
        for (int i = 0; i < ResNameTable.mG_Music.Count; i++)
        {
            string resName = ResNameTable.mG_Music[i];
            GameObject go = mGlobalRes.LoadingCache.GetRes(resName) as GameObject;
            SoundResStamp resStamp = go.GetComponent<SoundResStamp>();
            // Each sound prefab must carry a SoundResStamp; a prefab without one is logged and
            // skipped, and the rest are registered under the stamp's sound type name.
            if (resStamp == null)
            {
                Debug.LogError("声音文件:" + go.name + "没有资源戳");
                continue;
            }
            hData.mSoundMgr.RegisterSoundRes(resStamp.mSoundType.ToString(), go);
        }
        //注册声音
        for (int i = 0; i < ResNameTable.mG_Audio.Count; i++)
        {
            string resName = ResNameTable.mG_Audio[i];
            GameObject go = mGlobalRes.LoadingCache.GetRes(resName) as GameObject;
            SoundResStamp resStamp = go.GetComponent<SoundResStamp>();
            if (resStamp == null)
            {
                Debug.LogError("声音文件:" + go.name + "没有资源戳");
                continue;
            }
            hData.mSoundMgr.RegisterSoundRes(resStamp.mSoundType.ToString(), go);
        }
    }

    /// <summary>
    /// Each table is read from the cache as a TextAsset and handed to ConfigMgr under its config
    /// type.
    /// </summary>
    private void ResourceLoad_Config()
    {
        TextAsset file;
        file = (TextAsset)mGlobalRes.LoadingCache.GetRes(ResNameTable.Config_Config_Condition);
        ConfigMgr.instance.SetConfig(file, eConfigType.Condition);
        file = (TextAsset)mGlobalRes.LoadingCache.GetRes(ResNameTable.Config_Config_Mission);
        ConfigMgr.instance.SetConfig(file, eConfigType.Mission);
        file = (TextAsset)mGlobalRes.LoadingCache.GetRes(ResNameTable.Config_Config_Skill);
        ConfigMgr.instance.SetConfig(file, eConfigType.Skill);
        file = (TextAsset)mGlobalRes.LoadingCache.GetRes(ResNameTable.Config_Config_Difficulty);
        ConfigMgr.instance.SetConfig(file, eConfigType.Difficulty);
    }

    private void ResourceLoad_DataSetUp()
    {
        MHGlobalData globelData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        globelData.LoadSaveData();
    }
}
