/*
 * Tracks a group of units and fires a completion callback once, either when every tracked unit has
 * died or when there was nothing to track. Initialize stores the source GameObjects and the
 * callback. Create resolves each object to its SpriteBase through SpriteStampBase and subscribes
 * to its events. UnityDeadEvent then removes each dead unit until the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//单元死亡处理收集器
public class UnitDeadCollection
{
    protected bool mIsDone = false;
    protected GameObject[] mOrgResObj;
    protected Action mEndCallBack;
    public List<SpriteBase> mSpriteList = null;

    public void Initialize(GameObject[] _list, Action _endCall)
    {
        mOrgResObj = _list;
        mEndCallBack = _endCall;
        mIsDone = false;
    }

    public void Create()
    {
        // A missing or empty source array completes at once, so the callback runs inside Create.
        if (mOrgResObj == null || mOrgResObj.Length <= 0)
        {
            EventEnd();
            return;
        }

        mSpriteList = new List<SpriteBase>();

        int length = mOrgResObj.Length;
        //在场景上找到对应的单元precab
        for (int i = 0; i < length; i++)
        {
            if (mOrgResObj[i] != null)
            {
                SpriteStampBase sprStamp = mOrgResObj[i].GetComponent<SpriteStampBase>();
                if (sprStamp == null)
                {
                    Debug.LogError("角色身上脚本不存在SpriteStampBase， name：" + mOrgResObj[i].name);
                    // Objects without SpriteStampBase are logged and skipped, so they never hold
                    // up completion.
                    continue;
                }
                //获取单元脚本
                SpriteBase onesprite = sprStamp.mOwner;
                onesprite.AddEventListener(this);
                mSpriteList.Add(onesprite);
            }
        }

        // If nothing could be tracked, the group completes immediately instead of waiting for
        // deaths that cannot arrive.
        if (mSpriteList.Count <= 0)
        {
            EventEnd();
        }
    }

    [EventMethod(typeof(Event_State_UnitDead))]
    protected void UnityDeadEvent(Event_State_UnitDead _unitdead)
    {
        // Deaths reported after completion or after Destory are ignored.
        if(mIsDone)
        {
            return;
        }

        for (int i = 0; i < mSpriteList.Count; i ++)
        {
            if (mSpriteList[i] == _unitdead.mDeadSpr)
            {
                // Only the first matching entry is removed; a death of an untracked unit changes
                // nothing.
                mSpriteList.RemoveAt(i);
                break;
            }
        }

        if (mSpriteList.Count <= 0)
        {
            //当前组合中的Unit已全部销毁
            EventEnd();
        }
    }

    protected void EventEnd()
    {
        if (mEndCallBack != null)
        {
            mEndCallBack();
            // Clearing the callback keeps it from running twice if EventEnd is reached again.
            mEndCallBack = null;
        }
        
        mIsDone = true;
    }

    public void Destory()
    {
        mEndCallBack = null;
        mOrgResObj = null;
        if (mSpriteList != null)
        {
            mSpriteList.Clear();
            mSpriteList = null;
        }
        mIsDone = true;
    }
}
