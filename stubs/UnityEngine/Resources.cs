// Stand-in of the Unity engine: Resources, TextAsset, AssetBundle and WWW (shipped files are read from disk; other assets are blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load reads a file under a Resources folder next to the program as a text asset and
    /// caches each result by path and type. Where Unity gives null for a missing asset, other loads
    /// here return a new blank object, component or instance; asset bundles always come back null,
    /// and WWW only reads files from disk.
    /// </summary>
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> sLoaded = new Dictionary<(string, Type), Object>();
        internal static void Reset() => sLoaded.Clear();

        internal static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            return files.Length > 0 ? files[0] : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (sLoaded.TryGetValue((path, type), out var cached) && cached != null) return cached;
            string name = path.Substring(path.LastIndexOf('/') + 1), file = FindFile(path);
            Object asset;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset { bytes = File.ReadAllBytes(file) };
            else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                EngineLoop.sMakingAsset = true;
                try
                {
                    var go = new GameObject(name);
                    asset = type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
                }
                finally { EngineLoop.sMakingAsset = false; }
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return sLoaded[(path, type)] = asset;
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle => null;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset => null;
    }

    public class AssetBundle : Object
    {
        public Object mainAsset => null;
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            Debug.LogError("LoadFromMemoryAsync: no asset bundle can be read here (bundles are engine assets)");
            return new AssetBundleCreateRequest();
        }
        public Object LoadAsset(string name) => null;
        public Object LoadAsset(string name, Type type) => null;
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest();
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class WWW : IDisposable
    {
        readonly int mFrame = Time.frameCount;
        readonly byte[] mBytes;
        readonly string mError;
        public WWW(string url)
        {
            string path = url;
            int bang = url.IndexOf("!/");
            if (url.StartsWith("jar:") && bang >= 0) path = Path.Combine(Application.streamingAssetsPath, url.Substring(bang + 2));
            else if (url.StartsWith("file://")) path = url.Substring(7);
            try { mBytes = File.ReadAllBytes(path); }
            catch (Exception e) { mError = "Couldn't open file " + path + ": " + e.Message; }
        }
        public bool isDone => Time.frameCount > mFrame;
        public float progress => isDone ? 1 : 0;
        public string error => isDone ? mError : null;
        public byte[] bytes => isDone && mBytes != null ? mBytes : new byte[0];
        public void Dispose() { }
    }
}
