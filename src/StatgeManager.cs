/*
 * Runs the game as a sequence of named stages. Stage types are registered by name and created on
 * demand, one static stage and one load stage are set up once, and a single executing stage is
 * advanced each frame while paused stages wait in mStageList. Each frame, Update moves the
 * executing stage through its states: in None it receives service interfaces and is initialized
 * before the load stage starts loading for it, and in Wait it starts once loading ends. A Quit
 * state leads to Exit, and End destroys the stage and picks the next one. Switch requests arrive
 * through Interface as ITS_Stage_SwitchStage: a Replace only records the target and asks the
 * current stage to quit, so the swap finishes frames later, while a Push pauses and stacks the
 * current stage at once. Init and the Add and Register calls must come before InitDefultStage and
 * StartFirstStage, which use what they set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 阶段管理器
/// 与之前的版本不同，本次阶段管理器更接近脚本阶段处理，所以，围绕脚本阶段设计。
/// 1.更改静态资源的GameObject引用至Resources目录，方便加载和释放；
/// 2.合理的处理静态资源（）
/// </summary>

public class StatgeManager
{
    /// <summary>
    /// Maps a stage name to the type created for it. Names are also compared with each stage's
    /// stageType when a stacked stage is reused.
    /// </summary>
    Dictionary<string, Type> mStageMapping;
    //静态物件，有且只有一个，选择物件的时候去调。
    protected StaticStageBase mStaticStage;
    //加载阶段
    protected LoadStageBase mLoadStage;
    protected NormalStageBase mExecuteStage;
    ServiceManager mServiceMgr;
    /// <summary>
    /// Paused stages with the newest last; GetBackStage with an empty name takes the last one.
    /// </summary>
    protected List<NormalStageBase> mStageList;
    //切换换操作
    protected eStageChangeOp mChangeOp;
    /// <summary>
    /// Starts as null rather than empty, so SwitchStage refuses requests until ReplaceStage or
    /// PushStage has reset it, which StartFirstStage does.
    /// </summary>
    protected string mNextStageName;
    //Stage 场景管理
    public StatgeManager()
    {
        mStageMapping = new Dictionary<string, Type>();
        mStageList = new List<NormalStageBase>();
        mStaticStage = null;
        mExecuteStage = null;
        // Registering makes the [InterfaceMethod] SwitchStage reachable through Interface.
        Interface.RegisterInterface(this);
    }

    public void Init(ServiceManager _service)
    {
        mServiceMgr = _service;
    }

    /// <summary>
    /// 游戏脚本阶段注册
    /// </summary>
    /// <param name="_name"></param>
    public void RegisterStage(string _name, Type _type)
    {
        // A duplicate name logs an error and keeps the first registered type.
        Type value;
        if (mStageMapping.TryGetValue(_name, out value))
        {
            Debug.LogError("The Stage Have Exist!Can,t Register!");
        }
        else
        {
            mStageMapping.Add(_name, _type);
        }
    }

    /// <summary>
    /// 添加静态场景
    /// </summary>
    /// <param name="_base"></param>
    public void AddStaticStage(StaticStageBase _base)
    {
        if(mStaticStage != null)
        {
            Debug.LogError("The StaticStage Must Uniqueness!");
            return;
        }
        mStaticStage = _base;
    }

    /// <summary>
    /// 添加资源加载阶段
    /// </summary>
    /// <param name="_base"></param>
    public void AddLoadStage(LoadStageBase _base)
    {
        if (mLoadStage != null)
        {
            Debug.LogError("The StaticStage Must Uniqueness!");
            return;
        }
        mLoadStage = _base;
    }

    /// <summary>
    /// 通过替换调用保证默认被执行stage被调用，如果静态对应的游戏物件
    /// </summary>
    public void InitDefultStage()
    {
        // The static stage is started at once and stays outside the stage stack. The load stage is
        // only initialized here; it is started for each stage from HandleStageExecute.
        if(mStaticStage != null)
        {
            mServiceMgr.FillServiceInterfaceToStaticStatge(mStaticStage);
            mStaticStage.Initialize();
            mStaticStage.InitializeMoudle();
            mStaticStage.Start();
        }
        if(mLoadStage != null)
        {
            mLoadStage.RemoveAllServiceRes();
            mLoadStage.Initialize();
            mLoadStage.InitializeMoudle();
        }
    }

    /// <summary>
    /// 开始游戏的第一场景
    /// </summary>
    /// <param name="_stageName"></param>
    public void StartFirstStage(string _stageName)
    {
        // Ignored once any stage is executing or stacked, so this can only start the very first
        // stage.
        if(mExecuteStage != null || mStageList.Count > 0)//只能 从这里启动
        {
            return;
        }
        mNextStageName = _stageName;
        mChangeOp = eStageChangeOp.Replace;
        ReplaceStage();
    }

    /// <summary>
    /// 阶段管理器帧函数管理
    /// </summary>
    public void Update()
    {
        if(mExecuteStage != null)
        {
            HandleStageExecute(mExecuteStage);
        }
    }
    /// <summary>
    /// 阶段跳转处理函数
    /// </summary>
    /// <param name="_it"></param>
    [InterfaceMethod]
    protected void SwitchStage(ITS_Stage_SwitchStage _it)
    {
        // Only one switch may be pending; a second request made before the first finishes is
        // logged and dropped.
        if(mChangeOp != eStageChangeOp.None || mNextStageName != string.Empty)
        {
            Debug.LogError("Error! The SwitchStage already has Mission!");
            return;
        }
        // With no executing stage the switch applies at once, and Force first destroys and forgets
        // every stacked stage.
        if(mExecuteStage == null)
        {
            mChangeOp = _it.mOP;
            mNextStageName = _it.mName;
            if(_it.mOP == eStageChangeOp.Force)
            {
                for(int i = 0;i<mStageList.Count;i++)
                {
                    mStageList[i].Destory();
                }
                mStageList.Clear();
            }
            ReplaceStage();
            return;
        }
        switch(_it.mOP)
        {
            case eStageChangeOp.Replace:
                {
                    // Requests made while the current stage is not Active are dropped without a
                    // log. The replacement itself happens when the quitting stage reaches End and
                    // HandleStageExecute calls ReplaceStage.
                    if(mExecuteStage.state == eStageState.Active)
                    {
                        mChangeOp = _it.mOP;
                        mNextStageName = _it.mName;
                        mExecuteStage.Quit();
                    }
                }
                break;
            case eStageChangeOp.Push:
                {
                    if(mExecuteStage.state == eStageState.Active)
                    {
                        mChangeOp = _it.mOP;
                        mNextStageName = _it.mName;
                        PushStage();
                    }
                }
                break;
            case eStageChangeOp.Force:
                {
                    mChangeOp = _it.mOP;
                    mNextStageName = _it.mName;
                    ForceReplaceStage();
                }
                break;
        }
    }

    void ReplaceStageCallBack()
    {
        mExecuteStage.Quit();
    }
    void PushStageCallBack()
    {
        PushStage();
    }
    void ForceReplaceStage()
    {

    }
    void PushStage()
    {
        string lastType = string.Empty;
        string nextType = string.Empty;
        if (mExecuteStage != null)
        {
            lastType = mExecuteStage.stageType;
        }
        if(mExecuteStage == null)
        {
            ReplaceStage();
        }
        else if (ChangeValidity() && mExecuteStage.state == eStageState.Active && mChangeOp == eStageChangeOp.Push)
        {
            // The stack is searched before the current stage is added to it, so pushing the
            // current stage's own type resumes an older stacked copy or creates a new one.
            NormalStageBase stage = GetBackStage(mNextStageName);
            mExecuteStage.Pause();
            mStageList.Add(mExecuteStage);
            if (stage != null)
            {
                stage.Recover();
                mExecuteStage = stage;
            }
            else
            {
                mExecuteStage = GetOneStageInstance(mNextStageName) as NormalStageBase;
            }
        }
        if(mExecuteStage != null)
        {
            nextType = mExecuteStage.stageType;
            EventInterface.BroadCastEvent(typeof(Event_Stage_Switch), new object[] { lastType, nextType });
        }
        // Clearing the pending operation and name lets SwitchStage accept requests again.
        mNextStageName = string.Empty;
        mChangeOp = eStageChangeOp.None;
    }
    void ReplaceStage()
    {
        string lastType = string.Empty;
        string nextType = string.Empty;
        if (mExecuteStage != null)
        {
            lastType = mExecuteStage.stageType;
        }
        // The old stage is dropped here; when this is called from HandleStageExecute, that stage
        // has already been destroyed.
        mExecuteStage = null;
        // With a pending Replace or Force, the target is resumed from the stack or newly created.
        // With nothing pending, as when a stage ends on its own, the most recently stacked stage
        // is popped and recovered instead. If the stack is also empty, no stage executes
        // afterwards and Update does nothing.
        if (ChangeValidity())
        {
            NormalStageBase stage = GetBackStage(mNextStageName);
            if (mChangeOp == eStageChangeOp.Replace || mChangeOp == eStageChangeOp.Force)
            {
                if (stage != null)
                {
                    stage.Recover();
                    mExecuteStage = stage;
                }
                else
                {
                    mExecuteStage = GetOneStageInstance(mNextStageName) as NormalStageBase;
                }
            }
        }else
        {
            if(mStageList.Count > 0)
            {
                mExecuteStage = GetBackStage(string.Empty);
                if(mExecuteStage != null)
                {
                    mExecuteStage.Recover();
                }
            }
        }
        if(mExecuteStage != null)
        {
            nextType = mExecuteStage.stageType;
            EventInterface.BroadCastEventGlobal(typeof(Event_Stage_Switch), new object[] { lastType, nextType });
        }
        mNextStageName = string.Empty;
        mChangeOp = eStageChangeOp.None;
    }

    bool ChangeValidity()
    {
        if(mChangeOp == eStageChangeOp.None || mNextStageName == string.Empty)
        {
            Debug.LogError("Error! The Next Stage is None!");
            return false;
        }
        return true;
    }
    /// <summary>
    /// An empty name pops the top of the stack. Otherwise the entry whose stageType matches is
    /// removed and returned, and null means there was no match.
    /// </summary>
    NormalStageBase GetBackStage(string _type)
    {
        NormalStageBase rStage = null;
        if(string.IsNullOrEmpty(_type))
        {
            rStage = mStageList[mStageList.Count - 1];
            mStageList.RemoveAt(mStageList.Count - 1);
        }
        else
        {
            for(int i = 0;i<mStageList.Count;i++)
            {
                if(mStageList[i].stageType == _type)
                {
                    rStage = mStageList[i];
                    mStageList.RemoveAt(i);
                }
            }
        }
        return rStage;
    }
    /// <summary>
    /// An unregistered name logs an error and yields null, which leaves no executing stage.
    /// </summary>
    object GetOneStageInstance(string _name)
    {
        Type stageType;
        if(mStageMapping.TryGetValue(_name,out stageType))
        {
            var result = ToolCore.CreateObjectByTypeNoParams(stageType);
            return result;
        }
        else
        {
            Debug.LogError("The Stage is Not Exist!!");
        }
        return null;
    }
    /// <summary>
    /// Called every frame for the executing stage. Cases that break go on to _Stage.Update, while
    /// Quit and End return before it.
    /// </summary>
    void HandleStageExecute(NormalStageBase _Stage)
    {
        switch (_Stage.state)
        {
            //堆栈浅加载
            case eStageState.None:
                {
                    // Services are filled before InitInterface, Initialize and InitializeMoudle
                    // run, and the load stage is then started for this stage.
                    mServiceMgr.FillServiceInterfaceToStatge(_Stage);

                    _Stage.InitInterface();
                    _Stage.Initialize();
                    _Stage.InitializeMoudle();
                    mLoadStage.StartLoadStage(_Stage);
                }
                break;
            //阶段所需资源加载
            case eStageState.Wait:
                {
                    mLoadStage.Update();
                    // The stage keeps receiving Update calls while loading, and is started only on
                    // a frame when the load stage reports End.
                    if (mLoadStage.state == eStageState.End)
                    {
                        _Stage.Start();
                    }
                }
                break;
            case eStageState.Quit:
                {
                    _Stage.Exit();
                    return;
                }
            case eStageState.End:
                {
                    _Stage.Destory();
                    // After destruction, ReplaceStage picks the successor, so the destroyed stage
                    // gets no further Update.
                    ReplaceStage();
                    return;
                }
        }
        _Stage.Update();
    }
}
