/*
 * Tracks asset bundles by file name, records which regions hold each one, and frees them after a
 * delay. A request creates or reuses a ResourcePackage, asks the bundle pool for the bundle and
 * queues the requesting clip. When the pool reports completion, LoadBundleCompelete marks the
 * package and notifies each queued clip's region through its SIResource. Releasing a clip or a
 * region only moves packages onto a delete list, which a half-second timer drains. Update must run
 * each frame to drive the loader, the pool and that timer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 服务器专用资源管理器
/// 资源包会被自动管理生命周期，废弃的资源包会被自动回收。
/// 资源引用树,多个界面引用到同一个资源时所带来的问题
///                        addSubRefer
///              UI0---->------------->UI0SubBundle 
///              ^
///              |
///              | AddMainRefer
///              |
///              BundleLoad
///              |
///              |  AddMainRefer
///              v
///              ^
///              |
///              | addSubRefer
///              UI1---->------------->UI1SubBundle 
///       
/// 如果UI1在UI0之前加载，当UI0先被关闭时，无法将UI1SubBundle关闭。
/// 如果没有UI1SubBudle也没有关系了，单SubBundle一旦与UIModule绑定
/// 就会出现无法释放的问题。当UI0被释放时，ResourceManager就会像策划那样
/// 询问UI0SubBundle是否有类似的Bundle正在引用，如果存在，就说明Bundle还在被
/// 使用中，就会导致UI0SubBundle被"遗忘"
/// </summary>

public class ResourceManager
{

    /// <summary>
    /// 资源加载器
    /// 所有资源文件都从资源加载器里加载。
    /// </summary>
    private ResourceFileLoader mFileLoad;


    /// <summary>
    /// 资源包加载器
    /// ResouceBundle是具有一定依赖关系的资源的集合，通过AssetBundle生成。
    /// </summary>
    private ResourceBundlePool mBundleLoader;


    /// <summary>
    /// 资源列表
    /// Key:资源列表的名字，对应FileName
    /// Value:资源列表的数据，包含状态
    /// </summary>
    private Dictionary<string, ResourcePackage> mResourceList = new Dictionary<string, ResourcePackage>();
    /// <summary>
    /// Active region collections, looked up by their region string; a retired region moves to
    /// mDeleteCollectionList.
    /// </summary>
    private List<SIResource> mCollectionList = new List<SIResource>();

    /// <summary>
    /// 摧毁列表
    /// 资源在一定时间内其引用值为0，就会被清除。 这个类的作用就是作为一个缓冲空间
    /// 拉长资源释放的动作。
    /// 适当的临时引用值，可以避免 频繁引用加载的问题。
    /// </summary>
    private List<ResourcePackage> mDeleteResourceList = new List<ResourcePackage>();
    /// <summary>
    /// Retired region collections are kept until their resourceCount reaches zero, and they are
    /// still told about deleted files meanwhile.
    /// </summary>
    private List<SIResource> mDeleteCollectionList = new List<SIResource>();

    public ResourceManager()
    {
        mFileLoad = new ResourceFileLoader();
        mBundleLoader = new ResourceBundlePool(mFileLoad);
        mBundleLoader.Init(LoadBundleCompelete);

        mTimeTick = new TimeTick();
        // Polls for releases every 0.5 seconds of solid time; a count of -1 keeps the timer from
        // ever ending.
        mTimeTick.Init(0.5f, ResourceReleasePoll, -1, true);
        mTimeTick.Start();
    }

    /// <summary>
    /// A known name has three outcomes. An errored package is reported straight back to the clip's
    /// region. A completed one gains a main reference and is reported at once. A still-loading one
    /// queues the clip, to be reported when the bundle finishes.
    /// </summary>
    public void RequestResourceBundle(RefrenceClip _clip)
    {
        ResourcePackage mPackage = null;

        if (mResourceList.TryGetValue(_clip.mName, out mPackage))
        {
            if (mPackage.mProgress == enumResourceProgress.Error)
                LoadBundleCompeleteCollection(_clip);
            else if (mPackage.mProgress == enumResourceProgress.Complete)
            {
                mPackage.mResourceBundle.mRefrence.AddMainRefrence(_clip);
                LoadBundleCompeleteCollection(_clip);
            }
            else
            {
                ResourceBundle mBundle = mBundleLoader.RequestResourceBundle(_clip.mName, _clip);
                if (mBundle != null)
                    AddClip(_clip, mPackage);

            }
        }
        else
        {
            // For the first request of a name, the package starts in Loading and is stored only if
            // the pool returns a bundle.
            mPackage = new ResourcePackage();
            mPackage.mFileName = _clip.mName;
            mPackage.mProgress = enumResourceProgress.Loading;

            mPackage.mResourceBundle = mBundleLoader.RequestResourceBundle(_clip.mName, _clip);
            if (mPackage.mResourceBundle == null)
            {
                // On failure the region is told directly with an Error package that never enters
                // mResourceList, so a later request for the same name starts over.
                mPackage.mProgress = enumResourceProgress.Error;
                SIResource _res = GetSIResource(_clip.mType);
                if (_res == null)
                    Debug.LogError("Error!The ResourceCollection is Empty!");
                else
                    _res.ResourceLoadCompelete(mPackage);
                return;
            }

            AddClip(_clip, mPackage);        //加入资源连接包

            mResourceList.Add(_clip.mName, mPackage);
        }

    }

    /// <summary>
    /// Removes one main reference whose region matches the clip. Once none remain, the package
    /// waits on the delete list instead of being freed immediately. Unknown names are logged.
    /// </summary>
    public void ReleaseResource(RefrenceClip _clip)
    {
        ResourcePackage mPackage = null;
        if (mResourceList.TryGetValue(_clip.mName, out mPackage))
        {
            mPackage.mResourceBundle.mRefrence.ReleaseMainRefrence(_clip);

            /// 当该资源的引用为0时，则可以被直接删去了
            if (mPackage.mResourceBundle.mRefrence.mainCount <= 0)
                mDeleteResourceList.Add(mPackage);

        }
        else
            Debug.LogError("The Resource :" + _clip.mName + " is Not exist,Can,t delete it.");
    }

    /// <summary>
    /// Retires a region: its collection moves to the delete list, then every package loses all
    /// references held by that region.
    /// </summary>
    public void ReleaseRegionResource(SIResource _region)
    {
        SIResource mCollection = GetSIResource(_region.region);
        if (mCollection == null)
            Debug.LogError("Error! The Deleted ResourceCollection is not exist!");
        else
        {
            mCollectionList.Remove(mCollection);
            mDeleteCollectionList.Add(mCollection);
        }

        /// 所有资源解绑。并插入删除队列中
        ResourcePackage[] mArray = new ResourcePackage[mResourceList.Values.Count];
        mResourceList.Values.CopyTo(mArray, 0);
        for (int i = 0; i < mArray.Length; i++)
        {
            ResourcePackage mRes = mArray[i];
            mRes.mResourceBundle.mRefrence.ReleaseRegionRefrence(_region.region);
            // Packages left with no main references are queued for deletion. Packages still
            // referenced elsewhere stay loaded but are dropped from the retiring region's record.
            if (mRes.mResourceBundle.mRefrence.mainCount <= 0)
                mDeleteResourceList.Add(mRes);
            else
                _region.DeleteResource(mRes.mFileName);
        }
    }

    /// <summary>
    /// Keeps at most one pending clip per region for each package, so a region that asks twice for
    /// a loading bundle is notified once.
    /// </summary>
    private void AddClip(RefrenceClip _clip, ResourcePackage _package)
    {
        List<RefrenceClip> mCollection = _package.mCollectionList;
        for (int i = 0; i < mCollection.Count; i++)
        {
            if (_clip.mType == mCollection[i].mType)
                return;
        }
        mCollection.Add(_clip);
    }

    /// <summary>
    /// Finds the package by the clip's file name and passes it to the collection registered for the
    /// clip's region; a missing package or region is logged.
    /// </summary>
    private void LoadBundleCompeleteCollection(RefrenceClip _clip)
    {
        ResourcePackage mPackage = null;
        if (mResourceList.TryGetValue(_clip.mName, out mPackage))
        {
            SIResource _res = GetSIResource(_clip.mType);
            if (_res == null)
            {
                Debug.LogError("Error!The ResourceCollection is Empty!");
                return;
            }
            _res.ResourceLoadCompelete(mPackage);
        }
        else
        {
            Debug.LogError("Error!The ResourcePackage is Empty!");
        }

    }


    /// <summary>
    /// Runs on the timer. A queued package is handled only when it is Complete and its sub-resource
    /// count is zero or at least its sub-list length. It is then freed if it still has no main
    /// references, and it leaves the queue either way. A package referenced again in the meantime
    /// just drops off the queue.
    /// </summary>
    private void ResourceReleasePoll(TimeTick _tt)
    {
        for (int i = 0; i < mDeleteResourceList.Count; i++)
        {
            bool _del = false;
            ResourcePackage mPackage = mDeleteResourceList[i];

            /// 当资源加载完毕后，
            if (mPackage.mProgress == enumResourceProgress.Complete)
            {
                int mSubResourceCount = mPackage.mResourceBundle.mSubResourceCount;
                /// 当有依赖项的时候，必须得等所有的依赖项加载完毕了，才能删除依赖项。
                /// 如果没有依赖项，则直接删除就行了。
                if (mSubResourceCount == 0 || mSubResourceCount >= mPackage.mResourceBundle.mSubList.Count)
                {
                    if (mPackage.mResourceBundle.mRefrence.mainCount <= 0)
                    {
                        // Regions are told to drop the file before the pool releases the bundle
                        // and the package leaves the master list.
                        NoticeCollectionDelete(mPackage);

                        /// 资源包丢弃
                        mBundleLoader.ReleseResourceBundle(mPackage.mFileName);

                        /// 总资源列表移除
                        mResourceList.Remove(mPackage.mFileName);
                    }

                    _del = true;
                }
            }

            if (_del)
            {
                mDeleteResourceList.RemoveAt(i);
                i--;
            }
        }

        // Retired region collections are forgotten once they report no resources left.
        for (int i = 0; i < mDeleteCollectionList.Count; i++)
        {
            if(mDeleteCollectionList[i].resourceCount<=0)
            {
                mDeleteCollectionList.RemoveAt(i);
                i--;
            }
        }

        // Each poll ends with a full garbage collection and an unload of unused Unity assets.
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// 通知集合删除相关资源引用
    private void NoticeCollectionDelete(ResourcePackage _package)
    {
        for (int i = 0; i < mDeleteCollectionList.Count; i++)
            mDeleteCollectionList[i].DeleteResource(_package.mFileName);
        for (int i = 0; i < mCollectionList.Count; i++)
            mCollectionList[i].DeleteResource(_package.mFileName);
    }

    /// <summary>
    /// 资源加载
    ///  完成后调用
    ///  记录引用列表
    /// </summary>
    /// <param name="_bundle"></param>
    private void LoadBundleCompelete(ResourceBundle _bundle)
    {
        ResourcePackage mPackage = null;

        if (mResourceList.TryGetValue(_bundle.mFileName, out mPackage))
        {
            if (_bundle.mProgress == enumResourceFileProgress.Complete)
                mPackage.mProgress = enumResourceProgress.Complete;
            else
            {
                mPackage.mProgress = enumResourceProgress.Error;
                Debug.LogError("Error!!The ResourcePackage is Empty!");
            }

            /// 通知集合
            for (int i = 0; i < mPackage.mCollectionList.Count; i++)
                LoadBundleCompeleteCollection(mPackage.mCollectionList[i]);
            mPackage.mCollectionList.Clear();


            /// 当有加载失败时，要记得把引用也清楚掉
            if (mPackage.mProgress == enumResourceProgress.Error)
            {
                // On Error all references are cleared so no region keeps the failed bundle, and
                // the package joins the delete list.
                mPackage.mResourceBundle.mRefrence.Clear();
                mDeleteResourceList.Add(mPackage);
            }
        }
        else
        {
            Debug.LogError("Error!!The ResourcePackage is Empty!");
        }

    }

    #region Update and TimeTick
    /// <summary>
    /// 主循环
    /// </summary>

    public void Update()
    {
        mFileLoad.Update();
        mBundleLoader.Update();

        mTimeTick.Update();
    }

    private TimeTick mTimeTick;

    #endregion

    #region ResourceCollection

    /// <summary>
    /// Linear search that returns the first active collection whose region matches, or null;
    /// retired collections are not searched.
    /// </summary>
    public SIResource GetSIResource(string _region)
    {
        for (int i = 0; i < mCollectionList.Count; i++)
        {
            if (mCollectionList[i].region == _region)
                return mCollectionList[i];
        }

        return null;
    }

    public void AddSiResource(SIResource _resource)
    {
        _resource.Init(this);
        mCollectionList.Add(_resource);
    }

    #endregion

    #region Register Callback

    public void RequestBinaryFile(string _name)
    {
        // Every binary result goes to the single SIResourceBinary, so GetSIResourceBinary must
        // have created it before a requested file finishes.
        mFileLoad.RequestResourceFile(_name, BinaryFileLoadCompelete);
    }

    private void BinaryFileLoadCompelete(ResourceFile _file)
    {
        mResCollectData.LoadCompelete(_file);
    }

    #endregion

    #region Binary Data File

    private SIResourceBinary mResCollectData;
    /// <summary>
    /// Created on the first call and bound to that stage; later calls return the same instance and
    /// ignore their argument.
    /// </summary>
    public SIResourceBinary GetSIResourceBinary(StageBase _statge)
    {
        if (mResCollectData == null)
        {
            mResCollectData = new SIResourceBinary(_statge);
            mResCollectData.Init(this);
        }
        return mResCollectData;
    }

    #endregion

    #region
    public void Test_ShowInfo()
    {
        ResourcePackage[] mAllResource = new ResourcePackage[mResourceList.Values.Count];
        mResourceList.Values.CopyTo(mAllResource, 0);
        for (int i = 0; i < mAllResource.Length; i++)
            Debug.LogError("AllResource:" + mAllResource[i].mFileName);

        for (int i = 0; i < mCollectionList.Count; i++)
            Debug.LogError("AllCollection:" + mCollectionList[i].region);

        for (int i = 0; i < mDeleteResourceList.Count; i++)
            Debug.LogError("AllDeleteResource:" + mDeleteResourceList[i].mFileName);

        for (int i = 0; i < mDeleteCollectionList.Count; i++)
            Debug.LogError("AllDeleteCollection:" + mDeleteCollectionList[i].region);
    }
    #endregion

}
