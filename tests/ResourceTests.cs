/*
 * Checks resource loading with a small game manager that registers two stages, the local and
 * bundle resource services and a load stage. Begin sets the paths each ResStage adds to its
 * loading cache during Initialize, clears the started list and starts the Head stage. Run advances
 * the engine by 1/60 and then calls the manager's Update, frame by frame. ResStage.sStarted
 * records stages in the order their Start runs, which is how the tests tell that loading finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ResourceTests : GameWorld
{
    const string Text = ResNameTable.Config_Config_Skill;
    const string Asset = "Role/TestRole";

    //进入时把sPaths放进自己的资源缓存，由LoadStage加载完再Start
    public class ResStage : NormalStageBase
    {
        /// <summary>
        /// These are static so tests can set them before a stage exists, and Begin replaces sPaths
        /// and clears sStarted for each test.
        /// </summary>
        public static List<string> sPaths = new List<string>();
        public static List<ResStage> sStarted = new List<ResStage>();
        public ResStage(string _name) : base(_name) { }
        public override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < sPaths.Count; i++)
            {
                // The path serves as both the cache key and the resource path.
                mLoadingCache.AddLocal(sPaths[i], sPaths[i]);
            }
        }
        public override void Start()
        {
            base.Start();
            sStarted.Add(this);
        }
    }
    public class StageA : ResStage { public StageA() : base("Head") { } }
    public class StageB : ResStage { public StageB() : base("Prepare") { } }

    class ResManager : GameManager
    {
        public override void Initialize()
        {
            base.Initialize();
            AddService(eServiceTable.LocalResource);
            AddService(eServiceTable.Resource);
            RegisterStage<StageA>("Head");
            RegisterStage<StageB>("Prepare");
            AddLoadStage(new LoadStage());
        }
        public void Begin()
        {
            StartStage("Head");
        }
    }

    static ResManager Begin(params string[] _paths)
    {
        ResStage.sPaths = new List<string>(_paths);
        ResStage.sStarted.Clear();
        ResManager manager = new ResManager();
        manager.Awake();
        manager.Begin();
        return manager;
    }

    static void Run(GameManager _manager, int _frames)
    {
        for (int i = 0; i < _frames; i++)
        {
            EngineLoop.Step(1f / 60);
            _manager.Update();
        }
    }

    [Fact]
    public void RequestedTableCallsBackOnceWithBothAssets()
    {
        ResManager manager = Begin();
        // Two frames let the Head stage start with an empty cache before the request is made.
        Run(manager, 2);
        // Puts a SoundResStamp on the asset prefab so GetScript can find it after loading.
        SoundResStamp stamp = Prefab(Asset).AddComponent<SoundResStamp>();
        LoadResCache cache = ToolInterface.GetCurretResCahce();
        // The keys Skill and Role map to the two paths, and one request covers both.
        cache.AddLocal("Skill", Text);
        cache.AddLocal("Role", Asset);
        List<ResourceLocalRequest> back = new List<ResourceLocalRequest>();
        Interface.Call(new IT_Resource_RequestLocal()
        {
            mResTable = cache.mResTable,
            mCallBack = _request =>
            {
                back.Add(_request);
                // The callback hands the finished request to the cache and rebuilds its lookup,
                // which lets GetRes and GetScript work by key.
                cache.mResRequest = _request;
                cache.InitDictionary();
            }
        });
        //同一帧里加载还没完成
        manager.Update();
        Assert.Empty(back);
        Run(manager, 1);
        Assert.Single(back);
        // Five more frames bring no second callback.
        Run(manager, 5);
        Assert.Single(back);

        string file = Path.Combine(AppContext.BaseDirectory, "Resources", Text + ".json");
        // The text matches the json file in the Resources folder under the test output directory.
        Assert.Equal(File.ReadAllText(file), ((TextAsset)cache.GetRes("Skill")).text);
        Assert.Same(stamp, cache.GetScript<SoundResStamp>("Role"));
        // Lookups go by key, not by path, so the raw path finds nothing.
        Assert.Null(cache.GetRes(Text));
    }

    //空缓存不发请求直接开始；有资源时加载完才开始，开始时缓存里按名可取
    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void StageStartsOnceItsCacheIsLoaded(int _count)
    {
        string[] paths = new string[] { Text, Asset };
        // A count of 0 gives no paths and a count of 2 gives both, taken from the front of the
        // list.
        ResManager manager = Begin(new List<string>(paths).GetRange(0, _count).ToArray());
        Run(manager, 1);
        // In both cases the stage has not started after one frame and has started after two, while
        // the count decides which keys the cache holds.
        Assert.Empty(ResStage.sStarted);
        Run(manager, 1);
        Assert.Single(ResStage.sStarted);
        LoadResCache cache = ResStage.sStarted[0].LoadingCache;
        for (int i = 0; i < paths.Length; i++)
        {
            // A path is present exactly when it was among the first _count.
            Assert.Equal(i < _count, cache.HasKey(paths[i]));
        }
    }

    //结束的阶段释放它的加载，再请求时重新加载；挂起的阶段仍持有，同一路径共用一次加载
    [Fact]
    public void EndedStageReleasesItsLoadsPausedStageKeepsThem()
    {
        ResManager manager = Begin(Text);
        Run(manager, 2);
        ResourceRequest first = ResStage.sStarted[0].LoadingCache.GetResFile(Text);

        // Replace ends Head, so Prepare gets a separate request for the same path.
        ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, "Prepare");
        Run(manager, 4);
        Assert.Equal("Prepare", ResStage.sStarted[1].stageType);
        ResourceRequest second = ResStage.sStarted[1].LoadingCache.GetResFile(Text);
        Assert.NotSame(first, second);

        // Push leaves Prepare paused on the stack, so its load is still held and the new Head
        // shares the same request.
        ToolInterface.SwitchStageGoble(eStageChangeOp.Push, "Head");
        Run(manager, 3);
        Assert.Equal("Head", ResStage.sStarted[2].stageType);
        Assert.Same(second, ResStage.sStarted[2].LoadingCache.GetResFile(Text));
    }

    //包文件不存在：文件只读一次，包记为错误，请求者听到错误；再次请求时直接走错误返回
    [Fact]
    public void MissingBundleEndsInError()
    {
        ResManager manager = Begin();
        Run(manager, 2);
        List<ResourceTable> loaded = new List<ResourceTable>();
        StringWriter log = new StringWriter();
        // Console output is captured to read the error messages and is restored in finally, even
        // when a call throws.
        TextWriter console = Console.Out;
        Console.SetOut(log);
        string first;
        try
        {
            Interface.Call(new IT_Resource_RequestResourceBundle() { bundleName = "Missing.assetbundle", onLoaded = loaded.Add });
            Run(manager, 3);
            first = log.ToString();
            Interface.Call(new IT_Resource_RequestResourceBundle() { bundleName = "Missing.assetbundle", onLoaded = loaded.Add });
            // The second request for the failed bundle is answered within these frames without
            // reading the file again.
            Run(manager, 60);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Assetbundles_Android/Missing.assetbundle", first);
        Assert.Contains("The Resource is Error!", first);
        Assert.Contains("The Resource Missing.assetbundle is Error!", first);
        Assert.Contains("The Resource Missing.assetbundle is Error!", log.ToString());
        // Splitting on "path:" gives two parts, so the path was logged once across both requests,
        // meaning one file read.
        Assert.Equal(2, log.ToString().Split("path:").Length);
        // onLoaded is not called for the failing bundle.
        Assert.Empty(loaded);
    }
}
