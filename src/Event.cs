/*
 * Declares the message payloads and tags of an attribute-driven messaging layer, plus a few
 * helpers built on it. Classes marked [EventClass] are broadcast events, while [InterfaceClass]
 * classes are request objects handed to Interface.Call. In the code here, [InterfaceMethod]
 * methods take one such object as their parameter, and some requests carry result fields that the
 * handler writes, as StaticStageBase does for the module-handler request. AutoLogicGenerate and
 * AutoLogicInterface register themselves with Interface when constructed and stay registered until
 * UnLoadLogicInterfaceAndEvent is called. DisplayTool derives screen scaling from a 1920x1080
 * design size, and EventSingle relays one event to each listener in its own list through
 * Interface.Call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#region 事件类型
//网络进度处理事件
[EventClass]
public class Event_NetProgress_End
{

}

//整个任务管道的运作结束，一般用于结算
[EventClass]
public class Event_TaskPipe_End 
{
    
}
//会广播场景切换事件
[EventClass]
public class Event_Stage_Switch
{
    /// <summary>
    /// StatgeManager raises this type with the previous and next stageType strings as parameters.
    /// The previous one is empty when no stage was executing before the switch.
    /// </summary>
    public string mLastStage;
    public string mNextStage;
}
[EventClass]
public class Event_Stage_Destory
{
    public string mStage;
}
#endregion

#region	接口调用类型
//注册监听器
[InterfaceClass]
public class IT_Event_RegistListener
{
    public object mObj;
}
//反注册监听器
[InterfaceClass]
public class IT_Event_UnRegistListener
{
    public object mObj;
}
//广播事件
[InterfaceClass]
public class IT_Event_BroadCastEvent
{
    public object mEvent;
}
//广播事件(通过key)
[InterfaceClass]
public class IT_Event_BroadCastParams
{
    public string mKey;
    public object[] mEvents;
}
//广播事件(单个对像)
[InterfaceClass]
public class IT_Event_BroadCastEventSingle
{
    public object mTarget;
    public object mEvent;
}

//注册监听器
[InterfaceClass]
public class ITS_Event_RegistListener
{
    public object mObj;
}
//反注册监听器
[InterfaceClass]
public class ITS_Event_UnRegistListener
{
    public object mObj;
}
//广播事件
[InterfaceClass]
public class ITS_Event_BroadCastEvent
{
    public object mEvent;
}
//广播事件(通过key)
[InterfaceClass]
public class ITS_Event_BroadCastParams
{
    public string mKey;
    public object[] mEvents;
}
//广播事件(单个对像)
[InterfaceClass]
public class ITS_Event_BroadCastEventSingle
{
    /// <summary>
    /// EventSingle reuses one instance of this class for a whole broadcast, rewriting the target
    /// for each listener while the event stays the same.
    /// </summary>
    public object mTarget;
    public object mEvent;
}
#endregion
//如果要使用Event广播事件需要给结构体添加[EventClass]
//如果要使用Netevent逻辑需要添加[NetEventClass]

#region ResourceModule
//InterfaceClass

//Request Resource
[InterfaceClass]
public class IT_Resource_RequestResourceBundle
{
    public string bundleName;
    public Action<ResourceTable> onLoaded;
}
//Release Resource
[InterfaceClass]
public class IT_Resource_ReleaseResource
{
    public string bundleName;
}
//Request Resource
[InterfaceClass]
public class ITS_Resource_RequestResourceBundle
{
    public string bundleName;
    public Action<ResourceTable> onLoaded;
}
//Release Resource
[InterfaceClass]
public class ITS_Resource_ReleaseResource
{
    public string bundleName;
}
//Request TBin
[InterfaceClass]
public class ITS_Resource_RequestBinaryFile
{
    public string bundleName;
    public Action<ResourceFile> onLoaded;
}
//计划弃用本地资源
[InterfaceClass]
public class IT_Resource_RequestLocal
{
    public List<ResourceLocalFile> mResTable;
    public Action<ResourceLocalRequest> mCallBack;
}

[InterfaceClass]
public class IT_Resource_ReleaseLocalResource
{
    public ResourceLocalRequest mRequest;
}

[InterfaceClass]
public class ITS_Resource_RequestLocal
{
    public List<ResourceLocalFile> mResTable;
    public Action<ResourceLocalRequest> mCallBack;
}

[InterfaceClass]
public class ITS_Resource_ReleaseLocalResource
{
    public ResourceLocalRequest mRequest;
}
#endregion

#region stage
//取得AssetModuel中指定的模块句柄
[InterfaceClass]
public class IT_Stage_GetMoudleHandler<T>
{
    public T mInterface;
}
[InterfaceClass]
public class ITS_Stage_GetStaticMoudleHandler<T>
{
    public T mInterface;
}
[InterfaceClass]
public class IT_Stage_AddProgressQueue
{
    public eStageState mState;
    public TaskBase mPh;
}
//取得的Stage当前的状态
[InterfaceClass]
public class IT_Stage_GetState
{
    public eStageState rState;
}
[InterfaceClass]
public class ITS_Stage_SwitchStage
{
    public eStageChangeOp mOP;
    public string mName;
}
[InterfaceClass]
public class IT_Stage_GetResCahce
{
    public LoadResCache mResource;
}
[InterfaceClass]
public class ITS_Stage_GetResCahce
{
    public LoadResCache mResource;
}
#endregion

#region
//添加时间Task事件: 1.循环次数，2.时间刻 3.回调
[InterfaceClass]
public class IT_Timer_AddTimer
{
    //时间刻
    public float mTickTime;
    //回调函数
    public TimeCallBack mCallBack;
    //时间性质 是否受影响或受[timescale]影响
    public bool misSolidTime;
    //循环次数
    public int mCount = 1;
}

[InterfaceClass]
public class IT_Timer_AddFiexFrame
{
    public TimeCallBack mCallBack;
}

//添加时间Task事件: 1.循环次数，2.时间刻 3.回调
[InterfaceClass]
public class ITS_Timer_AddTimer
{
    //时间刻
    public float mTickTime;
    //回调函数
    public TimeCallBack mCallBack;
    //时间性质 是否受影响或受[timescale]影响
    public bool misSolidTime;
    //循环次数
    public int mCount = 1;
}
//添加网络管理管道
[InterfaceClass]
public class IT_Timer_AddThreadPipe
{
    public ThreadNetPipe rThreadPipe;
}
//添加网络管理管道
[InterfaceClass]
public class ITS_Timer_AddThreadPipe
{
    public ThreadNetPipe rThreadPipe;
}
#endregion

#region Other
[EventClass]
public class Event_System_OnApplicationFocus
{
    public bool isFocus;
}
//----------------------------------------------------------------------
//事件定义
public class AttributeClassBase : System.Attribute
{
    /// <summary>
    /// Set by each subclass constructor: Net for NetEventClass, BroadcastEvent for EventClass and
    /// Interface for InterfaceClass, so the kind can be read from the base type alone.
    /// </summary>
    public eEventType mType;
}

//定义事件和协议事件的类标签
[AttributeUsage(AttributeTargets.Class)]
public class NetEventClass : AttributeClassBase
{
    public short mID;
    /// <summary>
    /// The ID defaults to 0 when the attribute is written without an argument.
    /// </summary>
    public NetEventClass(short ID = 0)
    {
        mType = eEventType.Net;
        mID = ID;
    }
}
[AttributeUsage(AttributeTargets.Class)]
public class EventClass : AttributeClassBase
{
    public EventClass()
    {
        mType = eEventType.BroadcastEvent;
    }
}
[AttributeUsage(AttributeTargets.Class)]
public class InterfaceClass : AttributeClassBase
{
    public InterfaceClass()
    {
        mType = eEventType.Interface;
    }
}

//定义类或方法中的函数为事件监听
[AttributeUsage(AttributeTargets.Method)]
public class EventMethod : System.Attribute
{
    public int mPriority;
    /// <summary>
    /// Priority defaults to 0. The constructor taking a key records nothing, so listeners declared
    /// that way also keep priority 0.
    /// </summary>
    public EventMethod(int priority = 0)
    {
        mPriority = priority;
    }
    //以事件类型、事件名或分组标记
    public EventMethod(object key)
    {
    }
}
//定义类或方法中的函数为接口响应
[AttributeUsage(AttributeTargets.Method)]
public class InterfaceMethod : System.Attribute
{
    public InterfaceMethod()
    {
    }
}

//只用来收集EventMethod的值，构造和析构的时候和Interface一样
public class AutoLogicGenerate
{
    public AutoLogicGenerate()
    {
        CollectEventMethod();
        CollectInterface();
    }
    void CollectEventMethod()
    {
    }
    void CollectInterface()
    {
        Interface.RegisterInterface(this);
    }
    /// <summary>
    /// 以下两个函数是手工调用的，为了不让自动释放带来的未知性 析构方法
    /// </summary>
    public void UnLoadLogicInterfaceAndEvent()
    {
        Interface.UnRegisterInterface(this);
    }
}

/// <summary>
/// Same self-registration with Interface as AutoLogicGenerate, without the event-method collection
/// step.
/// </summary>
public class AutoLogicInterface
{
    public AutoLogicInterface()
    {
        CollectInterface();
    }
    void CollectInterface()
    {
        Interface.RegisterInterface(this);
    }
    /// <summary>
    /// 以下两个函数是手工调用的，为了不让自动释放带来的未知性 析构方法
    /// </summary>
    public void UnLoadLogicInterfaceAndEvent()
    {
        Interface.UnRegisterInterface(this);
    }
}

public class DisplayTool
{
    /// <summary>
    /// Decided in Initialize from the design size mScreenWidth and mScreenHeight, not from the
    /// device screen; with the default 1920x1080 it stays false.
    /// </summary>
    public static bool mIsPortrait;
    //横坚屏都是预览尺寸
    public static int mPreviewWidth;
    public static int mPreviewHeight;
    //预览缩放
    public static float mHeightScale;
    public static float mWidthScale;

    /// <summary>
    /// Design resolution that every scale below is measured against; a change only takes effect if
    /// made before Initialize runs.
    /// </summary>
    public static int mScreenWidth = 1920;
    public static int mScreenHeight = 1080;

    /// <summary>
    /// Design-space size of the whole visible screen: one axis equals the design size and the other
    /// stretches to the device aspect ratio.
    /// </summary>
    public static int mRealScreenWidth;
    public static int mRealScreenHeight;

    /// <summary>
    /// Extra design units on the stretched axis beyond the design size. It is negative when the
    /// device aspect is wider than the design in landscape; see the example in Initialize.
    /// </summary>
    public static float mAddResolution; 

    /// <summary>
    /// Ratio of the device aspect to the design aspect; it is 1 when they match.
    /// </summary>
    public static float mPiexlScale;

    /// <summary>
    /// Fills every static field in one pass from Screen.width and Screen.height, so the other
    /// fields are only meaningful after this has run.
    /// </summary>
    public static void Initialize()
    {
        mPreviewWidth = Screen.width;
        mPreviewHeight = Screen.height;
        mWidthScale = mPreviewWidth / (float)mScreenWidth;
        mHeightScale = mPreviewHeight / (float)mScreenHeight;

        float desRate = mScreenWidth / (float)mScreenHeight;
        float realHeightRate = mPreviewWidth / (float)mPreviewHeight;

        mPiexlScale = realHeightRate / desRate;

        if (mScreenWidth < mScreenHeight)
        {
            mIsPortrait = true;
        }
        // Portrait keeps the design height and derives the width through the height scale;
        // landscape keeps the design width and derives the height through the width scale.
        if(mIsPortrait)
        {
            mRealScreenWidth = (int)(mPreviewWidth / mHeightScale);
            mRealScreenHeight = mScreenHeight;
            mAddResolution = mRealScreenWidth - mScreenWidth;
        }else
        {
            // Example: a 2400x1080 screen gives a width scale of 1.25, a height scale of 1.0 and a
            // pixel scale of 2.2222/1.7778 = 1.25. The real size is then 1920 by (int)(1080/1.25)
            // = 864, so mAddResolution is 864 - 1080 = -216.
            mRealScreenWidth = mScreenWidth;
            mRealScreenHeight = (int)(mPreviewHeight / mWidthScale);
            mAddResolution = mRealScreenHeight - mScreenHeight;
        }
        
    }
}

/// <summary>
/// Relays an event to its own list of listeners rather than to the general broadcast. Listeners are
/// called in insertion order, an object added twice is called twice, and Remove drops only its
/// first occurrence.
/// </summary>
public class EventSingle
{
    protected List<object> mListenerList = new List<object>();
    public EventSingle()
    {

    }
    public void AddEventListener(object _listener)
    {
        mListenerList.Add(_listener);
    }
    public void RemoveEventListener(object _listener)
    {
        mListenerList.Remove(_listener);
    }
    //广播事件类型
    public void BroadCastEvent(object _event)
    {
        //作为IT的参数结构
        if (mListenerList.Count > 0)
        {
            // One request object is built per broadcast and its target is rewritten for each
            // listener, so a handler that keeps the object will see later targets written into it.
            ITS_Event_BroadCastEventSingle event_its = new ITS_Event_BroadCastEventSingle();
            event_its.mEvent = _event;
            for (int i = 0; i < mListenerList.Count; i++)
            {
                event_its.mTarget = mListenerList[i];
                //每次触发IT就需要大量的查找相关依赖。
                Interface.Call(event_its);
            }
        }
    }
    /// <summary>
    /// The list is set to null afterwards, so the instance accepts no more listeners or broadcasts
    /// once destroyed.
    /// </summary>
    public void Destory()
    {
        mListenerList.Clear();
        mListenerList = null;
    }
}
#endregion
