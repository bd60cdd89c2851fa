// Stand-in of the Unity engine: scenes (the launch scene "Main"; other scenes load blank) and the UI and AI namespaces that files import.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loading a scene only records its name and creates no objects, unlike Unity, which builds the
    /// scene's contents.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            foreach (var go in EngineLoop.sObjects) if (go.transform.parent == null && go.mScene == name) l.Add(go);
            return l.ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly List<string> sLoaded = new List<string> { "Main" };
        internal static void Reset() { sLoaded.Clear(); sLoaded.Add("Main"); }
        public static Scene GetSceneByName(string name) => sLoaded.Contains(name) ? new Scene { name = name } : new Scene();
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!sLoaded.Contains(sceneName)) sLoaded.Add(sceneName);
            return new AsyncOperation();
        }
        public static bool UnloadScene(string sceneName)
        {
            foreach (var go in new Scene { name = sceneName }.GetRootGameObjects()) Object.Destroy(go);
            return sLoaded.Remove(sceneName);
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go.transform.parent == null && scene.IsValid()) go.mScene = scene.name; }
    }
}

namespace UnityEngine.UI { class Namespace { } }
namespace UnityEngine.AI { class Namespace { } }
