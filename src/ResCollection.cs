/*
 * 资源集合
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 资源集合
/// </summary>
public class ResCollection
{
    #region 内部属性
    private bool mIsDone = false;
    private List<ResTable> mLoadList;
    private Dictionary<string, ResTable> mResDic;
    private ResLoadCompleteCollection mCallBack;
    private float mTotalProcess;
    private float mNowProcess;
    #endregion

    #region 构造函数
    /// <summary>
    /// Starts empty and not done; the callback is held until EndCall.
    /// </summary>
    public ResCollection(ResLoadCompleteCollection _callback)
    {
        mLoadList = new List<ResTable>();
        mResDic = new Dictionary<string, ResTable>();
        mCallBack = _callback;
        mNowProcess = 0.0f;
        mIsDone = false;
    }
    #endregion

    #region 外部调用属性
    public bool isDone
    {
        get { return mIsDone; }
    }

    public float totalProcess
    {
        get { return mTotalProcess; }
    }

    public float nowProcess
    {
        get { return mNowProcess; }
    }

    public float process
    {
        get
        {
            return 0.0f;
        }
    }
    #endregion

    #region 加载资源
    /// <summary>
    /// Rejects a request whose name or path is empty. A repeated name is still queued and counted,
    /// but the dictionary keeps the first entry for that name. Binary requests use WWW, the rest
    /// use Resources.LoadAsync, and loading begins at once.
    /// </summary>
    public void LoadRes(ResTable _res)
    {
        if (string.IsNullOrEmpty(_res.name) || string.IsNullOrEmpty(_res.mPath))
        {
            Debug.LogError("资源请求字段不能为空.");
            return;
        }
        mLoadList.Add(_res);
        if (!mResDic.ContainsKey(_res.name))
        {
            mResDic.Add(_res.name, _res);
        }
        // The total equals the number of queued requests, since each one contributes progress from
        // 0 to 1.
        mTotalProcess = mLoadList.Count;

        if (_res.mIsBinary)
        {
            _res.mwww = new WWW(_res.mPath);
        }
        else
        {
            _res.mRequest = Resources.LoadAsync(_res.mPath);
        }
    }

    #endregion

    #region 主循环
    public void Update()
    {
        if (mIsDone)
        {
            return;
        }

        // Progress is rebuilt each call as the sum over all requests; for three requests at 1, 1
        // and 0.5 it is 2.5 against a total of 3.
        mNowProcess = 0.0f;
        int doneCnt = 0;
        for (int i = 0; i < mLoadList.Count; i++)
        {
            ResTable tar = mLoadList[i];
            if (tar.mIsBinary)
            {
                mNowProcess += tar.mwww.progress;
                doneCnt += tar.mwww.isDone ? 1 : 0;
            }
            else
            {
                mNowProcess += tar.mRequest.progress;
                doneCnt += tar.mRequest.isDone ? 1 : 0;
            }
        }

        // Finishes only when every request is done and the summed progress reaches the total; if
        // all are done but the sum falls short, it logs and stays unfinished.
        if (doneCnt >= mLoadList.Count)
        {
            if (mNowProcess >= mTotalProcess)
            {
                mIsDone = true;
            }
            else
            {
                Debug.LogError("资源读取统计出现错误.");
            }
        }
    }
    #endregion

    #region 执行回调函数
    /// <summary>
    /// Hands the callback a ResPackage that shares this collection's list and dictionary. An
    /// exception from the callback is logged instead of propagated. The fields are released only
    /// when a callback exists.
    /// </summary>
    public void EndCall()
    {
        if (mCallBack != null)
        {
            try
            {
                ResPackage package = new ResPackage(mLoadList, mResDic);
                mCallBack(package);
            }
            catch (Exception e)
            {
                Debug.LogError("资源回调出错! Message:" + e);
            }
            Destory();
        }
    }

    private void Destory()
    {
        mLoadList = null;
        mResDic = null;
        mCallBack = null;
    }
    #endregion
}
/// <summary>
/// 资源请求项
/// </summary>
public class ResTable
{
    public string name;
    public string mPath;
    public ResourceRequest mRequest;
    public bool mIsBinary;
    public WWW mwww;
}
