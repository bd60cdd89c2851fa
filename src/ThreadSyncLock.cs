/*
 * Makes pipe rows wait for each other. ThreadNetPipe places one instance in the same column of
 * several rows and records each row index here. Every row that reaches the lock removes its own
 * index through StartFill. The lock ends once the list is empty, which releases all of those rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 线程处理锁
/// </summary>
public class ThreadSyncLock : ThreadBase
{
    public bool misInit;
    List<int> mThreadIndex = new List<int>();
	public ThreadSyncLock ()
    {
    }

    public void AddThreadIndex(int _y)
    {
        for (int i = 0; i < mThreadIndex.Count; i++)
        {
            if (mThreadIndex[i] == _y)
            {
                Debug.LogError("Error! The Thread Index is Repetition");
                return;
            }
        }
        mThreadIndex.Add(_y);
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void StartFill(PHElementContainer _element)
    {
        base.StartFill(_element);
        for (int i = 0; i < mThreadIndex.Count; i++)
        {
            // Only the first match is removed; a row whose index was never recorded changes
            // nothing.
            if (mThreadIndex[i] == _element.y)
            {
                mThreadIndex.RemoveAt(i);
                break;
            }
        }
        //检测有没有完成
        if (mThreadIndex.Count <= 0)
        {
            End();
        }
    }

    public override void End()
    {
        base.End();
    }

    public override void Destory()
    {
        base.Destory();
    }
}
