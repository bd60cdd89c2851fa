/*
 * Runs a grid of handlers in which each row is a PHThreadContainer that works through its slots
 * left to right, and all rows advance together on each Update. Add places a handler at a given row
 * and column, Push appends one to a row, and the grid grows as needed. Start first copies each
 * ThreadSyncLock into its column in every row so the rows wait there for each other, then
 * initializes all handlers and starts all rows. Once every row has ended, the next Update resets
 * the grid, broadcasts the end event and invokes the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 用于处理进度的管道
/// 支持水平非等长数组
/// 支持权限锁
/// </summary>
public class ThreadNetPipe
{
    //索引
    protected List<PHThreadContainer> mDepthList;

    //进度组
    private eGeneralPhase mGeneralPhase;
    protected EventSingle mEventSingle;

    /// <summary>
    /// Each callback is called with this pipe after the end event has been broadcast.
    /// </summary>
    private List<ThreadPipeCallBack> mCallBacks;
    public ThreadNetPipe()
    {
        mDepthList = new List<PHThreadContainer>();
        // Row 0 exists from the start, so an empty pipe still has one row, and that row ends as
        // soon as it is started.
        mDepthList.Add(new PHThreadContainer(0));
        mGeneralPhase = eGeneralPhase.UnAwake;
        mEventSingle = new EventSingle();
        mCallBacks = new List<ThreadPipeCallBack>();
    }

    public PHThreadContainer this[int index]
    {
        get
        {
            if (index > mDepthList.Count - 1)
            {
                return null;
            }
            else
            {
                return mDepthList[index];
            }
        }
    }

    public eGeneralPhase state
    {
        get { return mGeneralPhase; }
    }

    public EventSingle eventSingle
    {
        get { return mEventSingle; }
    }


    /// <summary>
    /// Creates any missing rows and slots before placing the handler. Indices above 16 are
    /// rejected, so 0 to 16 are accepted. An occupied slot keeps its handler, and the new one is
    /// only logged.
    /// </summary>
    public void Add(int y, int x, ThreadBase _base)
    {
        if (x > 16 || y > 16)
        {
            Debug.LogError("The ProgressHandler Container Size Can,t Up to 16!!");
            return;
        }
        CreateToY(y);
        PHThreadContainer thread = mDepthList[y];
        CreateToX(x, y,thread);
        PHElementContainer element = thread.mList[x];
        if (element.mHandler != null)
        {
            Debug.LogError("The ProgressHandler X:" + x + "Y:" + y + " is exist !");
            return;
        }
        element.mHandler = _base;
    }

    /// <summary>
    /// The new x is the row's current length, so CreateToX adds exactly one slot and that slot
    /// becomes the last. Rows that already hold 16 slots are refused.
    /// </summary>
    public void Push(int y, ThreadBase _base)
    {
        if (y > 16)
        {
            Debug.LogError("The ProgressHandler Container Size Can,t Up to 16!!");
            return;
        }
        CreateToY(y);
        PHThreadContainer thread = mDepthList[y];
        if (thread.Count >= 16)
        {
            Debug.LogError("The ProgressHandler Container Size Can,t Up to 16!!");
            return;
        }
        int x = thread.Count;
        CreateToX(x,y,thread);
        PHElementContainer element = thread[thread.Count - 1];
        if (element.mHandler != null)
        {
            Debug.LogError("The ProgressHandler X:" + x + "Y:" + y + " is exist !");
            return;
        }
        element.mHandler = _base;
    }

    private void InitIndex()
    {
        //初始化索引
        for (int i = 0; i < mDepthList.Count; i++)
        {
            PHThreadContainer container = mDepthList[i];
            for (int j = 0; j < container.Count; j++)
            {
                container[j].x = j;
                container[j].y = i;
            }
        }
    }

    private void CreateToY(int _y)
    {
        // Example: with one row and _y = 2, _need is 3, so two rows are added, giving rows 0 to 2.
        // Each new container receives _y as its constructor argument.
        int _need = _y + 1;
        if (_need > mDepthList.Count)
        {
            int _first = _need - mDepthList.Count;
            if (_first <= 0)
            {
                return;
            }
            else
            {
                for (int i = 0; i < _first; i++)
                {
                    mDepthList.Add(new PHThreadContainer(_y));
                }
            }
        }
    }
    private void CreateToX(int _x,int _y,PHThreadContainer _thread)
    {
        int _need = _x + 1;
        if (_need > _thread.Count)
        {
            // Example: an empty row with _x = 3 gets four slots with x from 0 to 3, because each x
            // is read from the list length before the add.
            int _second = _need - _thread.Count;
            if (_second <= 0)
            {
                return;
            }
            else
            {
                for (int j = 0; j < _second; j++)
                {
                    PHElementContainer _elementContainer = new PHElementContainer();
                    _elementContainer.x = _thread.Count;
                    _elementContainer.y = _y;
                    _thread.mList.Add(_elementContainer);
                }
            }
        }
    }

    public void AddCallBack(ThreadPipeCallBack _call)
    {
        mCallBacks.Add(_call);
    }

    public void Start()
    {
        // Start runs only from UnAwake; any later call is logged and ignored.
        if (mGeneralPhase == eGeneralPhase.UnAwake)
        {
            mGeneralPhase = eGeneralPhase.Start;
            // Locks are spread before the loop below, so the slots that receive a lock are already
            // filled when the handlers are initialized.
            InitSyncLock();
            //初始化所有步骤
            for (int i = 0; i < mDepthList.Count; i++)
            {
                PHThreadContainer container = mDepthList[i];
                for (int j = 0; j < container.Count; j++)
                {
                    if (container[j].mHandler != null)
                    {
                        container[j].mHandler.Initialize();
                    }
                }
            }

            for (int l = 0; l < mDepthList.Count; l++)
            {
                mDepthList[l].Start();
            }
        }
        else
        {
            Debug.LogError("Areadly Start!");
            return;
        }
    }
    /// <summary>
    /// 初始化锁
    /// </summary>
    private void InitSyncLock()
    {
        // First pass: each lock not yet spread is copied into its own column in every row. misInit
        // stops the same instance from being spread again when the loop meets it in another row.
        for (int i = 0; i < mDepthList.Count; i++)
        {
            PHThreadContainer container = mDepthList[i];
            for (int j = 0; j < container.Count; j++)
            {
                PHState _base = container[j].mHandler;
                if (_base != null)
                {
                    ThreadSyncLock _lock = _base as ThreadSyncLock;
                    if (_lock != null)
                    {
                        if (_lock.misInit == false)
                        {
                            SetPlaceSyncLock(container[j]);
                            _lock.misInit = true;
                        }
                    }
                }          
            }
        }
        // Second pass: a lock that now sits in several rows records each of those row indices
        // once, so it knows which rows must reach it.
        for (int i = 0; i < mDepthList.Count; i++)
        {
            PHThreadContainer container = mDepthList[i];
            for (int j = 0; j < container.Count; j++)
            {
                PHState _base = container[j].mHandler;
                if (_base != null)
                {
                    ThreadSyncLock _lock = _base as ThreadSyncLock;
                    if (_lock != null)
                    {
                        _lock.AddThreadIndex(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the lock into column x of each row. A row that is too short gets slots through Add,
    /// which refuses x above 16, and an empty slot is filled. A slot away from the lock's own
    /// position that holds a ThreadSyncLock is given this lock, while a slot holding any other
    /// handler keeps it.
    /// </summary>
    private void SetPlaceSyncLock(PHElementContainer _lock)
    {
        for (int i = 0; i < mDepthList.Count; i++)
        {
            PHElementContainer _ele = mDepthList[i][_lock.x];
            if (_ele == null)
            {
                Add(i, _lock.x, _lock.mHandler);
            }
            else if (_ele.mHandler == null)
            {
                _ele.mHandler = _lock.mHandler;
            }
            else if (_ele.x != _lock.x || _ele.y != _lock.y)
            {
                ThreadSyncLock _lo = _ele.mHandler as ThreadSyncLock;
                if (_lo != null)
                {
                    _ele.mHandler = _lock.mHandler;
                }
            }
        }
    }

    /// <summary>
    /// Each row is updated and counted if its phase is End. When every row has ended the pipe
    /// switches to End, and the following call runs the end handling and leaves the pipe Dead.
    /// </summary>
    public void Update()
    {
        if (mGeneralPhase == eGeneralPhase.Start)
        {
            int _count = mDepthList.Count;
            int _end = 0;
            for (int i = 0; i < _count; i++)
            {
                mDepthList[i].Update();
                if (mDepthList[i].mGeneralPhase == eGeneralPhase.End)
                {
                    _end++;
                }
            }

            if (_end >= _count)
            {
                mGeneralPhase = eGeneralPhase.End;
            }
        }
        else if (mGeneralPhase == eGeneralPhase.End)
        {
            // EndAllProgress sets the phase back to UnAwake, so setting Dead afterwards is what
            // keeps a finished pipe from starting again.
            EndAllProgress();
            mGeneralPhase = eGeneralPhase.Dead;
        }
    }

    /// <summary>
    /// Clearing a row destroys its handlers, so the pipe has to be refilled before it can run
    /// again.
    /// </summary>
    public void Reset()
    {
        mGeneralPhase = eGeneralPhase.UnAwake;
        for (int i = mDepthList.Count,j= 0; j < i; j++)
        {
            mDepthList[j].Clear();
        }
    }

    public void Destory()
    {
        if (mDepthList != null)
        {
            for (int i = mDepthList.Count, j = 0; j < i; j++)
            {
                mDepthList[j].Destory();
            }
            mDepthList.Clear();
            mDepthList = null;
        }

        if (mEventSingle != null)
        {
            mEventSingle.Destory();
            mEventSingle = null;
        }

        if (mCallBacks != null)
        {
            mCallBacks.Clear();
            mCallBacks = null;
        }
    }

    /// <summary>
    /// 结束所有步骤
    /// </summary>
    private void EndAllProgress()
    {
        //直接重置
        Reset();

        //广播进度结束事件
        Event_NetProgress_End ep = new Event_NetProgress_End();
        // Reset has already run, so listeners and callbacks see a pipe whose rows are empty.
        mEventSingle.BroadCastEvent(ep);

        if (mCallBacks != null && mCallBacks.Count > 0)
        {
            for (int i = 0; i < mCallBacks.Count; i++)
            {
                if (mCallBacks[i] != null)
                {
                    mCallBacks[i](this);
                }
            }
        }
    }

    /// <summary>
    /// Logs each slot's coordinates and whether it holds a handler, through Debug.LogError.
    /// </summary>
    public void Test()
    {
        for (int i = 0; i < mDepthList.Count; i++)
        {
            PHThreadContainer _thread = mDepthList[i];
            for (int j = 0; j < _thread.Count; j++)
            {
                Debug.LogError("x:" + _thread[j].x + "y:" + _thread[j].y + " has:" + (_thread[j].mHandler != null));        
            }
        }
    }
}
