/*
 * Runs batches of ResCollection loads and delivers each batch's callback once it finishes. Each
 * LoadResCollect call starts its requests immediately and tracks the collection. Update then
 * advances every collection and, in the same frame, removes the finished ones and invokes their
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesLoadAsync
{
    #region 属性
    protected List<ResCollection> mCollectList;
    protected List<ResCollection> mCollectDeleteList;
    #endregion

    #region 构造方法
    public ResourcesLoadAsync()
    {
        mCollectList = new List<ResCollection>();
        mCollectDeleteList = new List<ResCollection>();
    }
    #endregion

    #region 加载方法
    /// <summary>
    /// An empty list is rejected with a log and null; an empty ResCollection would report done on
    /// its first update.
    /// </summary>
    public ResCollection LoadResCollect(List<ResTable> _resTable, ResLoadCompleteCollection _callback)
    {
        ///// 资源集合
        if (_resTable.Count >= 1)
        {
            ResCollection collect = new ResCollection(_callback);
            for (int i = 0; i < _resTable.Count; i++)
            {
                ResTable resData = _resTable[i];
                collect.LoadRes(resData);
            }
            mCollectList.Add(collect);
            return collect;
        }
        Debug.LogError("资源请求项必须要有值.");

        return null;
    }

    public ResCollection LoadResCollect(ResTable _resTable, ResLoadCompleteCollection _callback)
    {
        /// 资源请求
        ResCollection collect = new ResCollection(_callback);
        collect.LoadRes(_resTable);
        mCollectList.Add(collect);
        return collect;
    }

    /// <summary> 主循环
    /// 
    /// </summary>
    public void Update()
    {
        UpdateResCollection();
        HandleResDone();
    }
    #endregion

    #region 资源集合相关
    /// <summary>
    /// Finished collections are gathered in a second list instead of being removed here, which
    /// keeps this loop's indices stable.
    /// </summary>
    private void UpdateResCollection()
    {
        for (int i = 0; i < mCollectList.Count; i++)
        {
            mCollectList[i].Update();
            if (mCollectList[i].isDone)
            {
                mCollectDeleteList.Add(mCollectList[i]);
            }
        }
    }
    #endregion

    #region 处理完成 ResourceHandle
    void HandleResDone()
    {
        // Each finished collection leaves tracking before its EndCall runs, and the batch list is
        // emptied afterwards.
        for (int i = 0; i < mCollectDeleteList.Count; i++)
        {
            ResCollection deleteItem = mCollectDeleteList[i];
            mCollectList.Remove(deleteItem);
            deleteItem.EndCall();
        }
        mCollectDeleteList.Clear();
    }
    #endregion
}
