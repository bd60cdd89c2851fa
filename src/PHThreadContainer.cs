/*
 * Runs one row of a thread pipe by executing the handlers in its slots one at a time, in list
 * order, and skipping empty slots. Start picks the first handler. Each Update then either updates
 * the current handler or, once it reports End or Dead, destroys it and starts the next one. The
 * row's own phase becomes End when no handler is left.
 */
using System.Collections.Generic;
public class PHThreadContainer
{
    //索引
    private int my;
    /// <summary>
    /// Slot index where the next search for a handler begins.
    /// </summary>
    private int mProgressIndex;

    //当前状态
    public eGeneralPhase mGeneralPhase;
    private PHElementContainer mCurrentElement;

    //存储数组
    public List<PHElementContainer> mList = new List<PHElementContainer>();
    public PHThreadContainer(int _y)
    {
        my = _y;
        mProgressIndex = 0;
        mGeneralPhase = eGeneralPhase.UnAwake;
    }

    public PHElementContainer this[int index]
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

    public int Count
    {
        get { return mList.Count; }
    }

    public void Start()
    {
        mGeneralPhase = eGeneralPhase.Start;
        mProgressIndex = 0;
        mCurrentElement = null;
        FindValidElementToStart();
    }

    private void FindValidElementToStart()
    {
        // Example: with slots [empty, A, B] and the index at 0, slot 0 is skipped, A starts and
        // the index stays at 1. After A ends the index becomes 2, and B starts.
        for (int i = mProgressIndex; i < mList.Count; i++)
        {
            mProgressIndex = i;
            PHElementContainer container = mList[i];
            if (container.mHandler == null) continue;
            mCurrentElement = container;
            break;
        }
        if (mCurrentElement == null)
        {
            mGeneralPhase = eGeneralPhase.End;
            return;
        }
        mCurrentElement.mHandler.Start();
        // Start runs before StartFill, so a handler such as a sync lock is already in its Start
        // phase when it is told which slot reached it.
        mCurrentElement.mHandler.StartFill(mCurrentElement);
    }

    private void EndElement(PHElementContainer _element)
    {
        mCurrentElement.mHandler.Destory();
        mCurrentElement = null;
        mProgressIndex++;  
    }

    public void Clear()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            if (mList[i].mHandler != null)
            {
                mList[i].mHandler.Destory();
                mList[i].mHandler = null;
            }
        }
        mList.Clear();
        mProgressIndex = 0;
        mGeneralPhase = eGeneralPhase.UnAwake;
        mCurrentElement = null;
    }

    public void Destory()
    {
        Clear();
        mGeneralPhase = eGeneralPhase.Dead;
        mList = null;
    }

    public void Update()
    {
        if (mGeneralPhase == eGeneralPhase.Start)
        {
            if (mCurrentElement != null)
            {
                // Dead also counts as finished because one handler object can sit in several rows
                // and may already have been destroyed by another row.
                if (mCurrentElement.mHandler.phase == eGeneralPhase.End || mCurrentElement.mHandler.phase == eGeneralPhase.Dead)
                {
                    EndElement(mCurrentElement);
                    FindValidElementToStart();
                }
                else
                {
                    mCurrentElement.mHandler.Update();
                }
            }
        }
    }
}
