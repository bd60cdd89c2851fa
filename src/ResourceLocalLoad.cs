/*
 * Loads sets of assets asynchronously from Unity's Resources folders and reports each set through
 * its own callback once every file in it is done. Each path is loaded once and shared, with a
 * count per path of how many request entries use it. LoadResCollect raises that count and
 * DeleteRes lowers it, dropping the stored operation at zero and then asking Unity to unload
 * unused assets. Update must be called every frame; it moves finished requests to the complete
 * list and fires their callbacks in the same call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceLocalLoad
{
    private List<ResourceLocalRequest> mRequestListLoad;
    private List<ResourceLocalRequest> mRequestListComplete;
    private Dictionary<string, LocalFileSave> mResourceDic = new Dictionary<string, LocalFileSave>();

    public ResourceLocalLoad()
    {
        mRequestListComplete = new List<ResourceLocalRequest>();
        mRequestListLoad = new List<ResourceLocalRequest>();
        mResourceDic = new Dictionary<string, LocalFileSave>();
    }
    /// <summary>
    /// Lowers the count once per file entry, so a path listed twice in the request is released
    /// twice. Paths reaching zero leave the dictionary; a null request does nothing.
    /// </summary>
    public void DeleteRes(ResourceLocalRequest _Request)
    {
        if (_Request == null)
        {
            return;
        }
        List<LocalFileSave> needReleaseRequest = new List<LocalFileSave>();
        for (int i = 0; i < _Request.mFileList.Count; i++)
        {
            ResourceLocalFile file = _Request.mFileList[i];
            LocalFileSave save = null;
            if (mResourceDic.TryGetValue(file.mPath, out save))
            {
                save.mCount--;
                if (save.mCount <= 0)
                {
                    mResourceDic.Remove(file.mPath);
                    needReleaseRequest.Add(save);
                }
            }
        }

        for (int j = 0; j < needReleaseRequest.Count; j++)
        {
            needReleaseRequest[j].mFile = null;
        }
        needReleaseRequest.Clear();
        needReleaseRequest = null;

        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Returns null for an empty table. Entries with an empty name or path, or one containing CRLF,
    /// are left out of the request; if all are left out, the request still completes on the next
    /// Update with no files. Example: two entries with the same path share one ResourceRequest, and
    /// that path's count ends at 2.
    /// </summary>
    public ResourceLocalRequest LoadResCollect(List<ResourceLocalFile> _resTable, System.Action<ResourceLocalRequest> _callback)
    {
        if (_resTable.Count >= 1)
        {
            ResourceLocalRequest re = new ResourceLocalRequest();
            List<ResourceLocalFile> validFiles = new List<ResourceLocalFile>();
            for (int i = 0; i < _resTable.Count; i++)
            {
                ResourceLocalFile file = _resTable[i];
                if(string.IsNullOrEmpty(file.mFileName) || file.mFileName.Contains("\r\n"))
                {
                    Debug.LogError("The Resource : " + file.mFileName + " mFileName is Error!");
                    continue;
                }
                if(string.IsNullOrEmpty(file.mPath) || file.mPath.Contains("\r\n"))
                {
                    Debug.LogError("The Resource : " + file.mFileName + " Path is Error!");
                    continue;
                }
                LocalFileSave save = null;
                if(mResourceDic.TryGetValue(file.mPath,out save))
                {
                    save.mCount++;
                }
                else
                {
                    save = new LocalFileSave();
                    save.mCount = 1;
                    save.mFile = Resources.LoadAsync(file.mPath);
                    mResourceDic.Add(file.mPath, save);
                }
                file.mRequest = save.mFile;
                validFiles.Add(file);
            }
            re.mProgress = enumResourceFileProgress.Loading;
            re.mFileList = validFiles;
            re.loadedCallback = _callback;
            mRequestListLoad.Add(re);
            return re;
        }
        Debug.LogError("资源请求列表为空。资源请求项必须要有值.");
        return null;
    }
    public void Update()
    {
        CheckForProgress();
        CheckComplete();
    }
    //========================================
    #region
    private void CheckForProgress()
    {
        // A request moves to the complete list only once all of its files are done.
        for (int i = 0; i < mRequestListLoad.Count; i++)
        {
            var request = mRequestListLoad[i];
            bool success = CheckRequestFileDone(request);
            if (success)
            {
                mRequestListLoad.RemoveAt(i);
                i--;
                mRequestListComplete.Add(request);
            }
        }
    }

    private void CheckComplete()
    {
        for (int i = 0; i < mRequestListComplete.Count; i++)
        {
            var request = mRequestListComplete[i];
            // Each callback fires once, because the list is cleared after the loop.
            request.loadedCallback(request);
        }
        mRequestListComplete.Clear();
    }


    private bool CheckRequestFileDone(ResourceLocalRequest _request)
    {
        // Only requests in Loading are checked; any other state logs an error and never completes.
        if (_request.mProgress != enumResourceFileProgress.Loading)
        {
            Debug.LogError("资源读取错误!");
            return false;
        }
        int completeCount = 0;
        for (int i = 0; i < _request.mFileList.Count; i++)
        {
            var file = _request.mFileList[i];
            var resRequest = file.mRequest;
            // A file with no load operation counts as done.
            if (resRequest == null)
            {
                completeCount++;
                continue;
            }

            if (resRequest.isDone && resRequest.progress >= 1f)
            {
                completeCount++;
            }
        }
        if (completeCount >= _request.mFileList.Count)
        {
            _request.mProgress = enumResourceFileProgress.Complete;
            return true;
        }
        return false;

    }
    #endregion
    //========================================

}

public class ResourceLocalFile
{
    public string mFileName;
    public string mPath;

    public ResourceRequest mRequest;

}

public class ResourceLocalRequest
{
    public enumResourceFileProgress mProgress;
    public System.Action<ResourceLocalRequest> loadedCallback;
    public List<ResourceLocalFile> mFileList;
}

public class LocalFileSave
{
    public ResourceRequest mFile;
    public int mCount;
}
