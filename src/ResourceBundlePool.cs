/*
 * Loads asset bundles by name through a per-frame state machine and keeps a reference count on
 * each one in a dictionary keyed by name. RequestResourceBundle and the dependency and sub lookups
 * create a ResourceBundle with its ResourceBundleRequest and queue the request. Update then moves
 * each request through several steps: a file download through ResourceFileLoader, which reports
 * back via FileReourceCallBack, then LoadFromMemoryAsync, then reading the
 * DependentAssetbundleStamp asset, then loading dependencies and the main asset, and finally
 * LoadCompleteHandle. Finished dependencies unblock the bundles waiting on them, and finished sub
 * bundles set textures on their parent's materials. Main bundles go to the callback given to Init,
 * so Init must run before any main load finishes; ResourceFileLoader runs at most ten WWW
 * downloads at once and needs its own Update each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceBundlePool
{
    /// <summary>
    /// Requests still in progress, in queue order. A request stays here from creation until it
    /// completes or fails, and a finished request can be appended again to replay its completion
    /// handling for a new caller or parent.
    /// </summary>
    private List<ResourceBundleRequest> mLoadList;
    /// <summary>
    /// Only used to start downloads in CheckForStartLoad; its callback is FileReourceCallBack.
    /// </summary>
    private ResourceFileLoader mFileLoad;
    /// <summary>
    /// Receives every Main bundle when it finishes or fails; it is set by Init and invoked without
    /// a null check.
    /// </summary>
    private System.Action<ResourceBundle> mCallBack;

    /// <summary>
    /// Every known bundle keyed by file name, including ones still loading or in Error. A name gets
    /// at most one entry, so all users of that name share one ResourceBundle and one request;
    /// entries leave only through release.
    /// </summary>
    private Dictionary<string, ResourceBundle> mResourceList = new Dictionary<string, ResourceBundle>();


    public ResourceBundlePool(ResourceFileLoader _loader)
    {
        mLoadList = new List<ResourceBundleRequest>();
        mFileLoad = _loader;
    }

    public void Init(System.Action<ResourceBundle> _callback)
    {
        mCallBack = _callback;
    }

    /// <summary>
    /// Drops the references this bundle held on its dependency and sub bundles first, releasing any
    /// whose count reaches zero, then releases the bundle and forgets its name. An unknown name
    /// only logs an error.
    /// </summary>
    public void ReleseResourceBundle(string bundleName)
    {
        ResourceBundle bundle = null;
        if (mResourceList.TryGetValue(bundleName, out bundle))
        {
            ReleaseDependAndSubReource(bundle);
            bundle.Relese();
            mResourceList.Remove(bundleName);
        }
        else
        {
            Debug.LogError("Error! ReleseResource is Empty!");
        }
    }

    /// <summary>
    /// Returns the bundle at once; the loaded result arrives later through the Init callback. A
    /// known name must have been requested as Main before, otherwise null is returned. A bundle
    /// already in Error goes to the callback synchronously. Any other known bundle gets another
    /// main reference and has its request re-queued if it has left the list. A finished request
    /// re-queued this way still has state AllComplete, so the next Update runs LoadCompleteHandle
    /// again and fires the callback for this caller.
    /// </summary>
    public ResourceBundle RequestResourceBundle(string bundleName, RefrenceClip _clip)
    {
        ResourceBundle bundle = null;
        if (mResourceList.TryGetValue(bundleName, out bundle))
        {
            if (bundle.mRefrence.mType != enumRefrenceType.Main)
            {
                Debug.LogError("Error!!The Refrence type is Error!");
                return null;
            }

            if (bundle.mProgress == enumResourceFileProgress.Error)
            {
                mCallBack(bundle);
            }
            else
            {
                var request = bundle.mRequest;
                bundle.mRefrence.AddMainRefrence(_clip);
                if (CheckRequestInList(request) == false)
                {
                    mLoadList.Add(request);
                }
            }
        }
        else
        {
            //如果没有，则先创建ResourceBundle结构，并加入加载列表
            bundle = CreateNewResourceBundle(bundleName);
            // A new name starts a fresh download; marking it Main makes LoadCompleteHandle pass it
            // to the callback instead of releasing it.
            bundle.mRefrence.mType = enumRefrenceType.Main;
            bundle.mRefrence.AddMainRefrence(_clip);

        }

        return bundle;
    }


    /// <summary>
    /// Must be called every frame, together with ResourceFileLoader.Update, or downloads never
    /// report back.
    /// </summary>
    public void Update()
    {
        UpdateLoad();
    }

    //=========================================================================
    #region
    private void UpdateLoad()
    {
        // This order lets a request advance more than one stage per frame: CheckForProgress can
        // mark a bundle CompleteBundle, and CheckForEndLoad then reads it in the same call.
        CheckForStartLoad();
        CheckForProgress();
        CheckForEndLoad();
    }

    /// <summary>
    /// Only requests in Wait start a download; switching them to Loading keeps later frames from
    /// requesting the same file again while it downloads.
    /// </summary>
    private void CheckForStartLoad()
    {
        for (int i = 0; i < mLoadList.Count; i++)
        {
            var request = mLoadList[i];
            if (request.mProgress == enumResourceBundleProgress.Wait)
            {
                request.mProgress = enumResourceBundleProgress.Loading;
                request.mRootResource.mProgress = enumResourceFileProgress.Loading;
                mFileLoad.RequestResourceFile(request.mName, FileReourceCallBack);
            }
        }
    }

    /// <summary>
    /// Polls the asynchronous Unity operations and advances states. States not listed here, such as
    /// LoadingDepend, CompleteFile and AllComplete, are moved on by CheckForEndLoad or by the
    /// dependency handling.
    /// </summary>
    private void CheckForProgress()
    {
        for (int i = 0; i < mLoadList.Count; i++)
        {
            var request = mLoadList[i];

            //文件下载中
            if (request.mProgress == enumResourceBundleProgress.Loading)
            {
                continue;
            }
            //加载Bundle
            else if (request.mProgress == enumResourceBundleProgress.LoadingData)
            {
                // Both isDone and full progress are required before the AssetBundle is read.
                if (request.createRequest.isDone && request.createRequest.progress >= 1f)
                {
                    request.mProgress = enumResourceBundleProgress.CompleteBundle;
                }
            }
            //加载Bundle内资源
            else if (request.mProgress == enumResourceBundleProgress.LoadingBundleReource)
            {
                if (request.mBundleRequest.isDone && request.mBundleRequest.progress >= 1f)
                {
                    request.mProgress = enumResourceBundleProgress.AllComplete;
                }
            }
            //加载失败或者文件错误
            else if (request.mProgress == enumResourceBundleProgress.Error)
            {
                // Errors seen here come from a failed download or from a dependency that was
                // already in Error. LoadCompleteHandle sees the Error state and either notifies a
                // Main caller or releases the bundle. The request then leaves the list, and i is
                // stepped back so the next entry is not skipped.
                request.mRootResource.mProgress = enumResourceFileProgress.Error;
                Debug.LogError("Error ! The Resource is Error!");
                LoadCompleteHandle(request);
                mLoadList.RemoveAt(i);
                i--;
            }
            else
            {
            }
        }
    }

    //每帧检查请求列表内资源
    private void CheckForEndLoad()
    {
        // Acts on the states that need work rather than polling: it creates the AssetBundle from
        // downloaded bytes, reads its stamp, and finishes completed requests.
        for (int i = 0; i < mLoadList.Count; i++)
        {
            var request = mLoadList[i];

            //NOTE 第五步 开始解析AssetBundle，开始加载包内资源

            //下载完成
            if (request.mProgress == enumResourceBundleProgress.CompleteFile)
            {
                // The downloaded bytes are parsed asynchronously; CheckForProgress waits on
                // createRequest and then moves the request to CompleteBundle.
                request.createRequest = AssetBundle.LoadFromMemoryAsync(request.mFile.mData);
                request.mProgress = enumResourceBundleProgress.LoadingData;
            }
            //读取AssetBundle完成
            else if (request.mProgress == enumResourceBundleProgress.CompleteBundle)
            {
                //清空内存上缓存资源
                request.mFile.mData = null;
                // The byte array is no longer needed once the AssetBundle exists, so both
                // references are dropped to free the memory.
                request.mFile = null;

                ResourceBundle rootBundle = request.mRootResource;
                try
                {
                //获取AssetBundle
                rootBundle.mAssetBundle = request.createRequest.assetBundle;

                // Each bundle is expected to carry an AssetbundleStamp named
                // DependentAssetbundleStamp listing its dependencies, sub resources, main asset
                // name and type. A missing stamp marks the bundle as Error.
                AssetbundleStamp ast = (AssetbundleStamp)rootBundle.mAssetBundle.LoadAsset("DependentAssetbundleStamp", typeof(AssetbundleStamp));
                if (ast != null)
                {
                    rootBundle.mAssetStamp = ast;
                    //先加载依赖资源
                    if (ast.mDependName != null && ast.mDependName.Length > 0)
                    {
                        // The request waits in LoadingDepend, which no poll step changes;
                        // ReourceDependHandle on the last dependency to finish moves it on. These
                        // states are set before RequestDependResource because that call may
                        // overwrite them with Error if a dependency has already failed.
                        request.mProgress = enumResourceBundleProgress.LoadingDepend;
                        request.mRootResource.mProgress = enumResourceFileProgress.DependLoading;
                        RequestDependResource(request, ast);
                    }
                    //开始加载自身资源
                    else
                    {
                        // Set before LoadAsyncAssetBundle because a Script stamp loads
                        // synchronously and overwrites this with AllComplete.
                        request.mProgress = enumResourceBundleProgress.LoadingBundleReource;
                        if (LoadAsyncAssetBundle(rootBundle) == false)
                        {
                            Debug.LogError("LoadAsyncAssetBundle is Error!!");
                            request.mProgress = enumResourceBundleProgress.Error;
                            rootBundle.mProgress = enumResourceFileProgress.Error;
                            // This path marks Error and removes the request without calling
                            // LoadCompleteHandle. The bundle stays in the dictionary in Error, so
                            // a later RequestResourceBundle for it hands it straight to the
                            // callback.
                            mLoadList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else
                {
                    Debug.LogError("AssetbundleStamp is Error!!");
                    rootBundle.mProgress = enumResourceFileProgress.Error;
                    request.mProgress = enumResourceBundleProgress.Error;
                    mLoadList.RemoveAt(i);
                    i--;
                }

                }
                catch (System.Exception e)
                {
                    Debug.LogError("Error!!  AssetBundle is Error!! Rebuild it!!" + e);
                    request.mRootResource.mProgress = enumResourceFileProgress.Error;
                    request.mProgress = enumResourceBundleProgress.Error;
                    LoadCompleteHandle(request);
                    mLoadList.RemoveAt(i);
                    i--;
                }
            }
            //全部加载完成
            else if (request.mProgress == enumResourceBundleProgress.AllComplete)
            {
                // Complete must be set before LoadCompleteHandle, because sub bundles requested
                // there attach later only to a parent in Complete (see ReourceSubHandle).
                request.mRootResource.mProgress = enumResourceFileProgress.Complete;
                LoadCompleteHandle(request);
                mLoadList.RemoveAt(i);
                i--;
            }
        }
    }

    //加载当前AssetBundle所依赖的子资源
    private void RequestSubResource(ResourceBundleRequest _parent, AssetbundleStamp _stamp)
    {
        // Each sub name gets one more sub reference and records the parent's name, so
        // ReourceSubHandle can find the parent when the sub finishes. Subs already in Error are
        // skipped without failing the parent. Existing subs are re-queued if they have left the
        // list; new ones are created as Sub and queued by CreateNewResourceBundle.
        for (int i = 0; i < _stamp.mSubReourceName.Length; i++)
        {
            string name = _stamp.mSubReourceName[i];
            ResourceBundle resBundle = null;
            if (mResourceList.TryGetValue(name, out resBundle))
            {
                if (resBundle.mProgress == enumResourceFileProgress.Error)
                {
                    continue;
                }
                var request = resBundle.mRequest;
                resBundle.mRefrence.mSubCount++;
                request.mSubParentNames.Add(_parent.mName);
                if (CheckRequestInList(request) == false)
                {
                    mLoadList.Add(request);
                }
            }
            else
            {
                resBundle = CreateNewResourceBundle(name);
                resBundle.mRefrence.mType = enumRefrenceType.Sub;

                resBundle.mRefrence.mSubCount++;
                resBundle.mRequest.mSubParentNames.Add(_parent.mName);
            }
        }
    }

    //加载所依赖的资源
    private void RequestDependResource(ResourceBundleRequest _parent, AssetbundleStamp _stamp)
    {
        // Works like RequestSubResource, except that a dependency already in Error fails the
        // parent. Example: a stamp listing A and B, with A loaded earlier and B unknown, re-queues
        // A, which replays its completion next frame, and creates B. The parent starts its own
        // asset only after both have attached.
        for (int i = 0; i < _stamp.mDependName.Length; i++)
        {
            string name = _stamp.mDependName[i];
            ResourceBundle resBundle = null;
            //是否已经存在这个AssetBundle
            if (mResourceList.TryGetValue(name, out resBundle))
            {
                if (resBundle.mProgress == enumResourceFileProgress.Error)
                {
                    _parent.mProgress = enumResourceBundleProgress.Error;
                    continue;
                }
                var request = resBundle.mRequest;
                resBundle.mRefrence.mDependCount++;
                request.mDependParentNames.Add(_parent.mName);
                if (CheckRequestInList(request) == false)
                {
                    mLoadList.Add(request);
                }
            }
            else
            {
                resBundle = CreateNewResourceBundle(name);
                resBundle.mRefrence.mType = enumRefrenceType.Depend;

                resBundle.mRefrence.mDependCount++;
                resBundle.mRequest.mDependParentNames.Add(_parent.mName);
            }
        }
    }

    /// <summary>
    /// Returns true when the request failed. It first zeroes the bundle's sub and depend counts,
    /// then either passes a Main bundle to the callback, which must check mProgress, or releases a
    /// Sub or Depend bundle.
    /// </summary>
    private bool HandleErrorBundle(ResourceBundleRequest _request)
    {
        ResourceBundle rootBundle = _request.mRootResource;
        if (_request.mProgress == enumResourceBundleProgress.Error)
        {
            //添加Error机制，排除依赖资源错误的问题
            rootBundle.mProgress = enumResourceFileProgress.Error;
            _request.mProgress = enumResourceBundleProgress.Error;
            rootBundle.mRefrence.mSubCount = 0;
            rootBundle.mRefrence.mDependCount = 0;
            if (rootBundle.mRefrence.mType == enumRefrenceType.Main)
            {
                mCallBack(rootBundle);
            }
            else
            {
                rootBundle.Relese();
            }
            return true;

        }

        return false;
    }

    //AsetBundle读取完成
    private void LoadCompleteHandle(ResourceBundleRequest _request)
    {
        // Runs for finished, re-queued and failed requests alike; the error case ends here.
        if (HandleErrorBundle(_request))
        {
            return;
        }

        ResourceBundle rootBundle = _request.mRootResource;
        var stamp = rootBundle.mAssetStamp;

        // Only the first completion reads the main asset and requests sub resources. Two cases
        // skip this block: a replay of a request that already completed, and a Script stamp, whose
        // asset was loaded synchronously and has no mBundleRequest.
        if (rootBundle.mOriginalResource == null)
        {
            //加载主资源和子资源
            //获取主资源句柄
            rootBundle.mOriginalResource = _request.mBundleRequest.asset;
            if (stamp.mSubReourceName != null && stamp.mSubReourceName.Length > 0)
            {
                rootBundle.mSubResourceCount = stamp.mSubReourceName.Length;
                RequestSubResource(_request, stamp);
            }
            else
            {
                rootBundle.mSubResourceCount = 0;
            }
        }
        // Cleared after use; a replay relies on mOriginalResource instead.
        _request.mBundleRequest = null;

        // A null main asset, such as one whose mMainPre name is not in the bundle, marks the
        // bundle Error and stops before any waiting parent is updated.
        if (rootBundle.mOriginalResource == null)
        {
            rootBundle.mProgress = enumResourceFileProgress.Error;
            _request.mProgress = enumResourceBundleProgress.Error;
            return;
        }

        //处理请求依赖
        ReourceDependHandle(rootBundle);
        //处理请求子资源
        ReourceSubHandle(rootBundle);

        // After attaching to waiting parents, a Main bundle goes to the callback. A Sub or Depend
        // bundle whose count has fallen to zero, for example because every parent failed to
        // attach, is released.
        if (rootBundle.mRefrence.mType == enumRefrenceType.Main)
        {
            mCallBack(rootBundle);
        }
        else if (rootBundle.mRefrence.mType == enumRefrenceType.Sub)
        {
            if (rootBundle.mRefrence.mSubCount <= 0)
            {
                rootBundle.Relese();
            }
        }
        else if (rootBundle.mRefrence.mType == enumRefrenceType.Depend)
        {
            if (rootBundle.mRefrence.mDependCount <= 0)
            {
                rootBundle.Relese();
            }
        }
    }
    #endregion



    //所有文件 下载结束回调
    private void FileReourceCallBack(ResourceFile _file)
    {
        // Matches the finished file to queued requests by name and records the outcome;
        // CheckForEndLoad then acts on CompleteFile, and CheckForProgress acts on Error.
        for (int i = 0; i < mLoadList.Count; i++)
        {
            var request = mLoadList[i];
            if (request.mName == _file.mFileName)
            {
                if (_file.mProgress == enumResourceFileProgress.Complete)
                {
                    request.mProgress = enumResourceBundleProgress.CompleteFile;
                }
                else
                {
                    request.mProgress = enumResourceBundleProgress.Error;
                }

                request.mFile = _file;

            }
        }
    }

    //检查请求指定AssetBundle是否已在列表中
    private bool CheckRequestInList(ResourceBundleRequest _request)
    {
        // Compares by reference, scanning the whole queue.
        for (int i = 0; i < mLoadList.Count; i++)
        {
            if (mLoadList[i] == _request)
            {
                return true;
            }
        }
        return false;
    }

    //创建ResourceBundle并加入到加载列表中
    private ResourceBundle CreateNewResourceBundle(string fileName)
    {
        // Registers the bundle and queues its request in one step, so callers look the name up in
        // mResourceList first, since Dictionary.Add throws on a duplicate. The caller sets the
        // reference type and the counts.
        ResourceBundle bundle = new ResourceBundle();
        bundle.mProgress = enumResourceFileProgress.Wait;
        bundle.mFileName = fileName;
        bundle.mAssetBundle = null;
        mResourceList.Add(fileName, bundle);

        ResourceBundleRequest request = new ResourceBundleRequest();
        request.mName = fileName;
        request.mProgress = enumResourceBundleProgress.Wait;
        request.mRootResource = bundle;
        bundle.mRequest = request;
        mLoadList.Add(request);
        return bundle;
    }

    //开始异步加载AssetBundle中的指定资源
    private bool LoadAsyncAssetBundle(ResourceBundle _bundle)
    {
        // Starts loading the stamp's main asset with a type chosen by the stamp type: GameObject
        // for the five object-like types, otherwise Texture, AnimationClip or AudioClip. Script
        // loads synchronously and jumps straight to AllComplete with no async request. Returns
        // false only for a type not listed.
        AssetbundleStamp ast = _bundle.mAssetStamp;
        ResourceBundleRequest request = _bundle.mRequest;
        AssetBundleRequest abr = null;
        switch (ast.mType)
        {
            case enumAssetbundleStampType.Character:
            case enumAssetbundleStampType.Effect:
            case enumAssetbundleStampType.UI:
            case enumAssetbundleStampType.Scene:
            case enumAssetbundleStampType.Prefab:
                abr = _bundle.mAssetBundle.LoadAssetAsync(ast.mMainPre, typeof(GameObject));
                break;
            case enumAssetbundleStampType.Texture2D:
                abr = _bundle.mAssetBundle.LoadAssetAsync(ast.mMainPre, typeof(Texture));
                break;
            case enumAssetbundleStampType.Animation:
                abr = _bundle.mAssetBundle.LoadAssetAsync(ast.mMainPre, typeof(AnimationClip));
                break;
            case enumAssetbundleStampType.Sound:
                abr = _bundle.mAssetBundle.LoadAssetAsync(ast.mMainPre, typeof(AudioClip));
                break;
            case enumAssetbundleStampType.Script:
                _bundle.mOriginalResource = _bundle.mAssetBundle.LoadAsset(ast.mMainPre);
                request.mProgress = enumResourceBundleProgress.AllComplete;
                break;
            default:
                Debug.LogError("There is No ResourceBundle type!");
                return false;
        }
        request.mBundleRequest = abr;
        return true;
    }

    //处理请求该AssetBundle资源的依赖资源
    private void ReourceDependHandle(ResourceBundle _bundle)
    {
        // Attaches this finished dependency to each parent that asked for it. A parent still in
        // DependLoading collects it in mDependList, and once that list is as long as the stamp's
        // mDependName (for example the second of two), the parent starts loading its main asset. A
        // parent in any other state, or no longer known, just gives back this dependency's
        // reference. The names are cleared so a replay does not attach twice.
        var request = _bundle.mRequest;
        if (request.mDependParentNames != null && request.mDependParentNames.Count > 0)
        {
            for (int i = 0; i < request.mDependParentNames.Count; i++)
            {
                string name = request.mDependParentNames[i];
                ResourceBundle mainRes = null;
                if (mResourceList.TryGetValue(name, out mainRes))
                {
                    if (mainRes.mProgress != enumResourceFileProgress.DependLoading)
                    {
                        Debug.LogError("Error!! DependResource attach Error! Progress:" + mainRes.mProgress);
                        _bundle.mRefrence.mDependCount--;
                        continue;
                    }
                    mainRes.mDependList.Add(_bundle);
                    if (mainRes.mAssetStamp.mDependName.Length == mainRes.mDependList.Count)
                    {
                        mainRes.mRequest.mProgress = enumResourceBundleProgress.LoadingBundleReource;
                        if (LoadAsyncAssetBundle(mainRes) == false)
                        {
                            Debug.LogError("LoadAsyncAssetBundle is Error!!");
                            mainRes.mRequest.mProgress = enumResourceBundleProgress.Error;
                            mainRes.mProgress = enumResourceFileProgress.Error;
                            continue;
                        }
                    }
                }
                else
                {
                    _bundle.mRefrence.mDependCount--;
                    Debug.LogError("Error!! DependResource has Not parent!");
                    continue;
                }
            }
            request.mDependParentNames.Clear();
        }
    }

    //处理请求该AssetBundle资源的子资源
    private void ReourceSubHandle(ResourceBundle _bundle)
    {
        // Attaches this finished sub bundle to each parent that asked for it, provided the parent
        // is Complete; otherwise the sub reference is given back. The parent gets the texture
        // assigned and keeps the sub in mSubList for release.
        var request = _bundle.mRequest;
        if (request.mSubParentNames != null && request.mSubParentNames.Count > 0)
        {
            for (int i = 0; i < request.mSubParentNames.Count; i++)
            {
                string name = request.mSubParentNames[i];
                ResourceBundle mainRes = null;
                if (mResourceList.TryGetValue(name, out mainRes))
                {
                    if (mainRes.mProgress != enumResourceFileProgress.Complete)
                    {
                        Debug.LogError("Error!! DependResource attach Error! Progress:" + mainRes.mProgress);
                        _bundle.mRefrence.mSubCount--;
                        continue;
                    }
                    SetSubReourceProperty(mainRes, _bundle);
                    mainRes.mSubList.Add(_bundle);
                    mainRes.mSubResourceCount++;
                }
                else
                {
                    _bundle.mRefrence.mSubCount--;
                    Debug.LogError("Error!! DependResource has Not parent!");
                    continue;
                }
            }
            request.mSubParentNames.Clear();
        }
    }

    /// <summary>
    /// Treats the stamp's mSubReourceName, mMaterial and mPropertyName as parallel arrays. For each
    /// index whose name matches the sub bundle, the material at that index gets the sub's asset as
    /// a texture under the property name at that index. An asset that is not a Texture is passed as
    /// null.
    /// </summary>
    private void SetSubReourceProperty(ResourceBundle _mainBundle, ResourceBundle _subBundle)
    {
        AssetbundleStamp stamp = _mainBundle.mAssetStamp;
        for (int i = 0; i < stamp.mSubReourceName.Length; i++)
        {
            if (stamp.mSubReourceName[i] == _subBundle.mFileName)
            {
                Material material = stamp.mMaterial[i];
                Texture texture = _subBundle.mOriginalResource as Texture;
                material.SetTexture(stamp.mPropertyName[i], texture);
            }
        }
    }

    /// <summary>
    /// Undoes what the depend and sub handlers attached. Each listed bundle loses one reference,
    /// and when its count reaches zero it is released and removed from the dictionary if still
    /// present. An error is logged if other reference kinds still count on it.
    /// </summary>
    private void ReleaseDependAndSubReource(ResourceBundle _bundle)
    {

        var dependList = _bundle.mDependList;
        for (int i = 0; i < dependList.Count; i++)
        {
            var item = dependList[i];
            item.mRefrence.mDependCount--;
            if (item.mRefrence.mDependCount <= 0)
            {
                if (item.mRefrence.mSubCount > 0 || item.mRefrence.mainCount > 0)
                {
                    Debug.LogError("Error!The depend Bundle is Refrence By Other Types!");
                }
                ResourceBundle rb = null;
                if (mResourceList.TryGetValue(item.mFileName, out rb))
                {
                    item.Relese();
                    mResourceList.Remove(item.mFileName);
                }
            }
        }
        // Cleared so a later release of the same bundle does not lower the counts again.
        dependList.Clear();

        var subList = _bundle.mSubList;

        for (int i = 0; i < subList.Count; i++)
        {
            var item = subList[i];
            item.mRefrence.mSubCount--;
            if (item.mRefrence.mSubCount <= 0)
            {
                if (item.mRefrence.mDependCount > 0 || item.mRefrence.mainCount > 0)
                {
                    Debug.LogError("Error!The depend Bundle is Refrence By Other Types!");
                }
                ResourceBundle rb = null;
                if (mResourceList.TryGetValue(item.mFileName, out rb))
                {
                    item.Relese();
                    mResourceList.Remove(item.mFileName);
                }
            }
        }
        subList.Clear();
    }
    //========================================================================
}

/// <summary>
/// Holds a downloaded file's name and outcome, its bytes once complete, and the WWW object while
/// the download runs.
/// </summary>
public class ResourceFile
{
    public enumResourceFileProgress mProgress;
    public string mFileName;
    public byte[] mData;
    public WWW mDownLoader;

}
/// <summary>
/// Pairs a ResourceFile with the callback that ResourceFileLoader invokes when the download
/// completes or fails.
/// </summary>
public class ResourceFileRequest
{
    public System.Action<ResourceFile> loadedCallback;
    public ResourceFile mResourceFile;


}
public class ResourceFileLoader
{
    /// <summary>
    /// Requests not yet started, in arrival order; mRequestListLoad holds those whose download is
    /// running.
    /// </summary>
    private List<ResourceFileRequest> mRequestListWait;
    private List<ResourceFileRequest> mRequestListLoad;
    /// <summary>
    /// Caps concurrent downloads; further requests wait in mRequestListWait until a slot frees up.
    /// </summary>
    private static int MaxIOCount = 10;
    public ResourceFileLoader()
    {
        mRequestListWait = new List<ResourceFileRequest>();
        mRequestListLoad = new List<ResourceFileRequest>();
    }

    /// <summary>
    /// Queues a download and tries to start it at once; the callback later receives the file in
    /// Complete or Error.
    /// </summary>
    public void RequestResourceFile(string fileName, System.Action<ResourceFile> onLoaded)
    {
        ResourceFileRequest fileRequest = new ResourceFileRequest();
        fileRequest.loadedCallback = onLoaded;
        mRequestListWait.Add(fileRequest);

        ResourceFile file = new ResourceFile();
        file.mProgress = enumResourceFileProgress.Wait;
        file.mFileName = fileName;
        file.mData = null;
        file.mDownLoader = null;
        fileRequest.mResourceFile = file;

        //NOTE 第四步 向FileLoder请求具体文件
        UpdateLoad();
    }

    public void Update()
    {
        UpdateLoad();
    }


    //=================================================================================================
    #region
    private void UpdateLoad()
    {
        CheckForStartLoad();
        CheckForProgress();
    }

    private void CheckForStartLoad()
    {
        // Always takes the head of the wait list, because each entry is removed and i stepped
        // back, until ten downloads are running. A name that is empty or contains CRLF is removed
        // with a logged error and ends this pass.
        for (int i = 0; i < mRequestListWait.Count; i++)
        {
            if (mRequestListLoad.Count >= MaxIOCount)
            {
                break;
            }
            var request = mRequestListWait[i];
            mRequestListWait.RemoveAt(i);
            i--;

            if (string.IsNullOrEmpty(request.mResourceFile.mFileName) || request.mResourceFile.mFileName.Contains("\r\n"))
            {
                Debug.LogError("The Resource Path is Error!");
                return;
            }
            mRequestListLoad.Add(request);
            //从ResourcePath中加载
            Debug.LogError("path:" + ResourcePath.URI(request.mResourceFile.mFileName));
            request.mResourceFile.mDownLoader = new WWW(ResourcePath.URI(request.mResourceFile.mFileName));
            request.mResourceFile.mProgress = enumResourceFileProgress.Loading;
        }
    }

    private void CheckForProgress()
    {
        for (int i = 0; i < mRequestListLoad.Count; i++)
        {
            var request = mRequestListLoad[i];
            var dw = request.mResourceFile.mDownLoader;
            bool refresh = false;
            // A non-empty error takes precedence over completion; success also needs isDone and
            // progress of exactly 1.
            if (string.IsNullOrEmpty(dw.error) == false)
            {
                Debug.LogError(dw.error);
                request.mResourceFile.mProgress = enumResourceFileProgress.Error;
                refresh = true;
            }
            else if (dw.isDone && dw.progress == 1f)
            {
                request.mResourceFile.mProgress = enumResourceFileProgress.Complete;
                request.mResourceFile.mData = dw.bytes;
                refresh = true;
            }

            if (refresh)
            {
                // The bytes are copied to mData before the WWW is disposed; the callback runs
                // last, after the request has left the list.
                request.mResourceFile.mDownLoader = null;
                dw.Dispose();
                mRequestListLoad.RemoveAt(i);
                i--;
                //NOTE 第六步 通知上层文件下载完成
                request.loadedCallback(request.mResourceFile);
            }
        }
    }
    #endregion
    //=================================================================================================

}
