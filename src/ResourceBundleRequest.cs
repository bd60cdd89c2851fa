/*
 * Tracks one bundle load: its progress, root bundle, Unity create and asset requests, the source
 * file, and the names of its sub and dependency parents.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 资源请求
/// </summary>
public class ResourceBundleRequest
{
    public enumResourceBundleProgress mProgress;
    public ResourceBundle mRootResource;
    public AssetBundleCreateRequest createRequest;
    public AssetBundleRequest mBundleRequest;
    public ResourceFile mFile;
    public string mName;
    public List<string> mSubParentNames;
    public List<string> mDependParentNames;
    public ResourceBundleRequest()
    {
        mSubParentNames = new List<string>();
        mDependParentNames = new List<string>();
    }
    /// <summary>
    /// Release resets the file as well as this request. The file's data is dropped, its downloader
    /// is disposed and its progress is reset before the file is detached.
    /// </summary>
    public void Release()
    {
        mProgress = enumResourceBundleProgress.None;
        mRootResource = null;
        createRequest = null;
        mBundleRequest = null;
        if (mFile != null)
        {
            mFile.mData = null;
            if (mFile.mDownLoader != null)
            {
                mFile.mDownLoader.Dispose();
            }
            mFile.mProgress = enumResourceFileProgress.None;
        }
        mFile = null;
    }
}
