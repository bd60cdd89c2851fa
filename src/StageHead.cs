/*
 * First stage of the game. It queues config and sound assets in its own cache, reads them when it
 * starts, then loads shared global resources and hands control to the Start stage. Initialize
 * queues the stage cache entries and sets the top UI to Show. Start reads configs, registers
 * sounds and loads save data from the stage cache before calling base.Start, so those entries must
 * already be loaded. It then queues common prefabs into the global cache and requests them. When
 * that request completes, ResBack sets up ads, fly items, effects, materials and the smoke
 * transition, then replaces the current stage with Start.
 */
using UnityEngine;

public class StageHead : NormalStageBase
{
	protected GameObject mUIRoot;
	protected tk2dUIItem mStartBtn;
    public StageHead() : base(eStageTable.Head.ToString())
    {
    }
    
    public override void Initialize()
    {
        base.Initialize();
		//预加载
		PreLoadRes();
        //设置ui模块的顶层显示状态
        MHGlobalData tGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // The top UI mode is set during Initialize, before any resource of this stage is read.
        tGlobal.mGameControlData.mGameTopMode = eGameTopMode.Show;
    }
	protected void BtnGameStartEvent()
	{
		mUIRoot.gameObject.SetActive(false);
	}
    public override void Start ()
	{
		// Order matters here: configs are read first, then sounds are registered, then save data
		// is loaded, all from the stage cache before base.Start runs.
		ResourceLoad_Config();
        ResourceLoad_Sound();
        ResourceLoad_DataSetUp();
        base.Start ();
		MHGlobalRes tGlobalRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
		//公用资源
		PreLoadGobleRes(tGlobalRes.LoadingCache);
		//加载贴图
        Interface.Call(new ITS_Resource_RequestLocal() { mResTable = tGlobalRes.LoadingCache.mResTable, mCallBack = ResBack });
    }
    public void ResBack(ResourceLocalRequest _request)
    {
        MHGlobalRes tGlobal = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
        // The request must be stored and the dictionary built before the GetScript and
        // GetCommonObj lookups below, which read from this cache.
        tGlobal.LoadingCache.mResRequest = _request;
        tGlobal.LoadingCache.InitDictionary();
        MHGlobalData tData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		tData.CreateADSimaple();
		tData.InitFlyItemRes();
        
        // The effect and material stamps come from prefabs queued in PreLoadGobleRes under these
        // same keys.
        EffectMapStamp tEffectStamp = tGlobal.LoadingCache.GetScript<EffectMapStamp>(ResNameTable.Effect_Prefab_EftCommon);
        tData.mEftFactory.SetUpCommonEft(tEffectStamp);
        MatrialMapStamp tMatStamp = tGlobal.LoadingCache.GetScript<MatrialMapStamp>(ResNameTable.Matrial_Prefab_MaterialMap);
        tData.mEftFactory.SetUpMaterialMap(tMatStamp);
		tData.InitLoadBlackSmoke(tGlobal.GetCommonObj(eCommonObjs.BlackSmokeTransition));
        
        // The stage switch is the last step, so the Start stage finds the global data already set
        // up.
        ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Start.ToString());
    }
	
	//预加载公用配置
	private void PreLoadGobleRes(LoadResCache _cache)
	{
        // Each entry uses one string as both its key and its resource name, and later lookups use
        // that same string.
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
    }

    public override void Destory()
    {
        base.Destory();
    }

	//预加载
    private void PreLoadRes()
    {
        // 资源加载：
        // 预先加载图片资源，为了解决逐渐加载时UI的texture被复盖而出现的问题；
        // config
        mLoadingCache.AddLocal(ResNameTable.Config_Config_Condition, ResNameTable.Config_Config_Condition);
        // Every config queued here is read back by ResourceLoad_Config with a direct cast to
        // TextAsset.
        mLoadingCache.AddLocal(ResNameTable.Config_Config_Mission, ResNameTable.Config_Config_Mission);
        mLoadingCache.AddLocal(ResNameTable.Config_Config_Skill, ResNameTable.Config_Config_Skill);
		mLoadingCache.AddLocal(ResNameTable.Config_Config_Difficulty, ResNameTable.Config_Config_Difficulty);
        // music
        for (int i = 0; i < ResNameTable.mG_Music.Count; i++)
        {
            // Music and audio keys are queued by their names and read back by the same names in
            // ResourceLoad_Sound.
            string tKey = ResNameTable.mG_Music[i];
            mLoadingCache.AddLocal(tKey, tKey);
        }
        // audio
        for (int i = 0; i < ResNameTable.mG_Audio.Count; i++)
        {
            string tKey = ResNameTable.mG_Audio[i];
            mLoadingCache.AddLocal(tKey, tKey);
        }
    }

    private void ResourceLoad_Sound()
    {
        MHGlobalData tGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        for (int i = 0; i < ResNameTable.mG_Music.Count; i++)
        {
            string tKey = ResNameTable.mG_Music[i];
            // The cache key is only used to find the prefab. The sound is registered under the
            // stamp's sound type name instead.
            GameObject tObj = mLoadingCache.GetRes(tKey) as GameObject;
            SoundResStamp tStamp = tObj.GetComponent<SoundResStamp>();
            if (tStamp == null)
            {
                // A prefab without a SoundResStamp is logged and skipped, so its sound is never
                // registered.
                Debug.LogError("声音文件:" + tObj.name + "没有资源戳");
                continue;
            }
            tGlobalData.mSoundMgr.RegisterSoundRes(tStamp.mSoundType.ToString(), tObj);
        }

        // mG_Audio 也要进行存储，有些很频繁的声音资源
        for (int i = 0; i < ResNameTable.mG_Audio.Count; i++)
        {
            string tKey = ResNameTable.mG_Audio[i];
            GameObject tObj = mLoadingCache.GetRes(tKey) as GameObject;
            SoundResStamp tStamp = tObj.GetComponent<SoundResStamp>();
            if (tStamp == null)
            {
                Debug.LogError("声音文件:" + tObj.name + "没有资源戳");
                continue;
            }
            tGlobalData.mSoundMgr.RegisterSoundRes(tStamp.mSoundType.ToString(), tObj);
        }
    }
    // config是文本文件，要跟mono添上关系
    private void ResourceLoad_Config()
    {
        // The direct cast throws an InvalidCastException if a loaded entry is not a TextAsset,
        // unlike the `as` casts used for sounds.
        TextAsset tInitAsset = (TextAsset)mLoadingCache.GetRes(ResNameTable.Config_Config_Condition);
        ConfigMgr.instance.SetConfig(tInitAsset, eConfigType.Condition);

        tInitAsset = (TextAsset)mLoadingCache.GetRes(ResNameTable.Config_Config_Mission);
        ConfigMgr.instance.SetConfig(tInitAsset, eConfigType.Mission);

        tInitAsset = (TextAsset)mLoadingCache.GetRes(ResNameTable.Config_Config_Skill);
        ConfigMgr.instance.SetConfig(tInitAsset, eConfigType.Skill);
        tInitAsset = (TextAsset)mLoadingCache.GetRes(ResNameTable.Config_Config_Difficulty);
        ConfigMgr.instance.SetConfig(tInitAsset, eConfigType.Difficulty);
    }
	
	//加载生成存档的数据
    private void ResourceLoad_DataSetUp()
    {
        //通关数据
        MHGlobalData tData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // Save data is loaded after configs are set, during Start.
        tData.LoadSaveData();
    }
}
