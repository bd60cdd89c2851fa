/*
 * Runs tasks one after another as a queue and advances only the head task by one phase step per
 * Update. A pushed task is initialized to UnAwake and started on one Update. It is updated on
 * later calls while in Start, and destroyed and removed on the Update after it reaches End. When
 * the queue is empty after an Update, an end event goes out through the pipe's EventSingle and
 * IsEnd becomes true.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 用于处理进度的通道
/// </summary>
public class TaskPipe
{
    protected List<TaskBase> mList = new List<TaskBase>();
    protected EventSingle mEventSingle;
    private bool mIsEnd;

    public TaskPipe()
    {
        mList = new List<TaskBase>();
        mEventSingle = new EventSingle();
        mIsEnd = false;
    }

    public bool IsEnd
    {
        get { return mIsEnd; }
    }

    public EventSingle eventSingle
    {
        get { return mEventSingle; }
    }

    public int Count
    {
        get { return mList.Count; }
    }

    public TaskBase this[int index]
    {
        get 
        {
            if (index > mList.Count - 1)
            {
                return null;
            }
            else
            {
                return mList[index];
            }
        }
    }
    /// <summary>
    /// 添加一个进度步骤
    /// </summary>
    /// <param name="_base"></param>
    public void Push(TaskBase _base)
    {
        // Null tasks are ignored. Initialize puts the task in UnAwake so that the head check in
        // UpdateProgress will start it.
        if (_base == null) return;
        _base.Initialize();
        mList.Add(_base);
    }
    /// <summary>
    /// 更新当前水平轴的进度执行
    /// </summary>
    public void Update()
    {
        UpdateProgress(mList);
        // This runs on every Update while the queue is empty, so the end event is broadcast again
        // on each call after completion.
        if (mList.Count <= 0)
        {
            HandleEnd();
            mIsEnd = true;
        }
    }

    private void UpdateProgress(List<TaskBase> _list)
    {
        //如果集合内存在任务
        if (_list.Count > 0)
        {
            //对队列内第一个任务进行更新
            TaskBase task = _list[0];

            //如果任务没有启动 则启动任务
            if (task.phase == eGeneralPhase.UnAwake)
            {
                task.Start();
            }
            //如果任务启动 则启动任务开始执行
            else if (task.phase == eGeneralPhase.Start)
            {
                task.Update();
            }
            //如果任务结束 则进行结束处理，并销毁和移除队列
            else if (task.phase == eGeneralPhase.End)
            {
                task.Destory();
                _list.RemoveAt(0);
            }
        }
    }
    /// <summary>
    /// 执行结束处理
    /// </summary>
    public void HandleEnd()
    {
        Event_TaskPipe_End _event = new Event_TaskPipe_End();
        mEventSingle.BroadCastEvent(_event);
    }

    public void Destory()
    {
        if (mEventSingle != null)
        {
            mEventSingle.Destory();
            mEventSingle = null;
        }
    }  
}
