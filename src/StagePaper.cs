/*
 * Drives the title screen, registered under the stage name Start that StageLogo switches to.
 * Initialize queues the start scene prefab and registers for global events; Start instantiates the
 * scene and UI, plays the music and hooks the click. The first click makes the prompt flash,
 * starts the smoke transition and plays the start sound. When GEvent_LoadGame_End reports GameRun,
 * a player with mGuide 0 goes to GameRun in single guide mode, and every other player goes to
 * Prepare.
 */
using UnityEngine;
using System;

public class StagePaper : NormalStageBase
{
    protected MHGlobalData mGlobaldata;
    protected MHPrePare mPrePare;
    protected GameObject mShowRoot;
    protected GameObject mUIRoot;
    protected StartGameStamp mResStamp;
    protected tk2dUIItem mUIitem;
    protected TimeTick mTimeTick;
    protected bool mCanClick;
    protected bool mIsShow;
    protected AudioMono mAudioMusic;

    public StagePaper()
        : base(eStageTable.Start.ToString())
	{
	}

    protected void InitRes()
    {
        mResStamp = mLoadingCache.GetScript<StartGameStamp>(ResNameTable.Scene_Prefab_StartSceneRes);
        // The music handle is kept so StartAnimation can stop it and Destory can remove its
        // object.
        mAudioMusic = mGlobaldata.mSoundMgr.PlayAudioExternal(mResStamp.mGameMusic, true);

        mShowRoot = GameObject.Instantiate(mResStamp.mShowRoot) as GameObject;
        mUIRoot = GameObject.Instantiate(mResStamp.mShowUI) as GameObject;
        mShowRoot.transform.position = Vector3.zero;
        mShowRoot.SetActive(true);
        mUIRoot.SetActive(true);
        GameObject uiRoot = mGlobaldata.mUICamera.gameObject.FindScriptInChild<Transform>("UIRoot").gameObject;
        mUIRoot.SetGameObjectParent(uiRoot.transform);
        mUIitem = mUIRoot.FindScriptInChild<tk2dUIItem>("StartUI");
        mUIitem.OnClick += ItemClick;
        mUIitem.mPlaySound = false;
        mCanClick = true;
    }

    protected void ItemClick()
    {
        // mCanClick is cleared on the first click, so further clicks do nothing.
        if (mCanClick)
        {
            StartAnimation();
        }
        mCanClick = false;
    }

    protected void StartAnimation()
    {
        mTimeTick = new TimeTick();
        mTimeTick.Init(0.25f, TimeTickUpdate, -1, false);
        mTimeTick.Start();
        mIsShow = true;
        mGlobaldata.mLoadSmoke.Start();
        mAudioMusic.Stop();
        mGlobaldata.mSoundMgr.PlayAudioExternal(mResStamp.mStartAudio, false);
    }

    protected void TimeTickUpdate(TimeTick _tt)
    {
        // Each call inverts visibility, so the prompt blinks while the 0.25 second tick keeps
        // firing.
        mIsShow = !mIsShow;
        mUIitem.gameObject.SetActive(mIsShow);
    }

    [EventMethod(typeof(GEvent_LoadGame_End))]
    protected void GameStartEvent(GEvent_LoadGame_End _loadEnd)
    {
        if (_loadEnd.mState == (int)eLoadType.GameRun)
        {
            // An mGuide of 0 marks a first run: the guide level starts, and mGuide is raised and
            // saved so later runs go straight to Prepare.
            if (mGlobaldata.mGameSaveData.mGuide == 0)
            {
                mGlobaldata.mLevelPreData.Reset();
                mGlobaldata.mGameReturnData = null;
                mGlobaldata.mLevelPreData.mGuideMode = eGuideType.Single;
                ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.GameRun.ToString());
                mGlobaldata.mGameSaveData.mGuide += 1;
                mGlobaldata.SaveData();
            }
            else
            {
                ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, eStageTable.Prepare.ToString());
            }
        }
    }

    public override void Initialize()
	{
        base.Initialize();
        PreLoadRes();
        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        // This registration is paired with the unregister call in Destory.
        EventInterface.RegistEventListenerGlobal(this);
	}

    public override void Start()
    {
        base.Start();
        InitRes();
    }

    public void ResBack(ResourceLocalRequest _request)
    {
    }

    public override void Update()
    {
        base.Update();
        if (mTimeTick != null)
        {
            mTimeTick.Update();
        }
    }

    public override void Destory()
    {
        base.Destory();
        EventInterface.UnRegistEventListenerGlobal(this);
        mPrePare = null;
        if (mTimeTick != null)
        {
            mTimeTick.Destory();
            mTimeTick = null;
        }
        // The instantiated scene, the UI and the music object belong to this stage and are
        // destroyed with it.
        GameObject.Destroy(mShowRoot);
        GameObject.Destroy(mUIRoot);
        mUIitem = null;
        mGlobaldata = null;
        mResStamp = null;
        if (mAudioMusic != null)
        {
            GameObject.Destroy(mAudioMusic.gameObject);
        }
    }

    private void PreLoadRes()
    {
        mLoadingCache.AddLocal(ResNameTable.Scene_Prefab_StartSceneRes, ResNameTable.Scene_Prefab_StartSceneRes);
    }
}
