// Stand-in of the Unity engine: the player loop (frames, life-cycle messages, coroutines, destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> sObjects = new List<GameObject>();
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static List<Object> sPendingDestroy = new List<Object>();
        internal static List<(Object obj, float at)> sDelayedDestroy = new List<(Object, float)>();
        internal static bool sMakingAsset;
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunStarts();
            while (Time.sFixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.sFixedTime += Time.fixedDeltaTime;
                Time.sInFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                Time.sInFixed = false;
            }
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            Input.EndGUIFrame();
            Broadcast("OnGUI");
            for (int i = sDelayedDestroy.Count - 1; i >= 0; i--)
                if (sDelayedDestroy[i].at <= Time.time) { sPendingDestroy.Add(sDelayedDestroy[i].obj); sDelayedDestroy.RemoveAt(i); }
            while (sPendingDestroy.Count > 0)
            {
                var o = sPendingDestroy[0];
                sPendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Reset()
        {
            foreach (var go in sObjects.ToArray()) if (go.transform.mParent == null) DestroyNow(go);
            sObjects.Clear(); sBehaviours.Clear(); sCoroutines.Clear();
            sPendingDestroy.Clear(); sDelayedDestroy.Clear();
            Time.Reset(); Input.Reset(); Physics2D.Reset(); Random.Reset(); Resources.Reset(); SceneManagement.SceneManager.Reset();
        }

        static void RunStarts()
        {
            foreach (var mb in sBehaviours.ToArray())
                if (!mb.mStarted && mb.mLive && !mb.mDestroyed) { mb.mStarted = true; Send(mb, "Start"); }
        }
        static void Broadcast(string message)
        {
            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.mLive && !mb.mDestroyed) Send(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int maxParams = 0)
        {
            if (sMethods.TryGetValue((type, name), out var m)) return m;
            for (var k = type; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && mi.GetParameters().Length <= maxParams && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return sMethods[(type, name)] = m;
        }
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var m = FindMethod(mb.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && mb.mGameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.mDestroyed) return;
            if (!mb.mAwoken) { mb.mAwoken = true; Send(mb, "Awake"); }
            if (mb.mEnabled && !mb.mLive && !mb.mDestroyed && mb.mGameObject.activeInHierarchy) SetLive(mb, true);
        }
        internal static void SetLive(MonoBehaviour mb, bool live)
        {
            if (mb.mLive == live) return;
            mb.mLive = live;
            Send(mb, live ? "OnEnable" : "OnDisable");
        }
        internal static void Activation(GameObject go, bool active)
        {
            if (!go.ActiveChain && active) return;
            foreach (var c in go.mComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.mDestroyed) continue;
                if (active && go.activeInHierarchy) Awaken(mb);
                else if (!active) { if (mb.mLive) SetLive(mb, false); StopCoroutines(mb, x => true); }
            }
            foreach (var ch in go.transform.mChildren.ToArray())
                if (ch.gameObject.mActive) Activation(ch.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { mOwner = owner };
            c.mStack.Push(routine);
            sCoroutines.Add(c);
            c.Resume();
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in sCoroutines) if (c.mOwner == (object)owner && match(c)) c.mDone = true;
            sCoroutines.RemoveAll(c => c.mDone);
        }
        static void RunCoroutines()
        {
            foreach (var c in sCoroutines.ToArray())
            {
                if (c.mDone) continue;
                if (c.mOwner.mDestroyed) { c.mDone = true; continue; }
                if (c.Ready()) c.Resume();
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) sDelayedDestroy.Add((obj, Time.time + t));
            else if (!sPendingDestroy.Contains(obj)) sPendingDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activation(go, false);
                DestroyTree(go);
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.mLive) SetLive(mb, false); if (mb.mAwoken) Send(mb, "OnDestroy"); Forget(mb); }
                c.mGameObject.mComponents.Remove(c);
                c.mDestroyed = true;
            }
            else obj.mDestroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed) Send(mb, "OnDestroy");
            foreach (var ch in go.transform.mChildren.ToArray()) DestroyTree(ch.gameObject);
            sObjects.Remove(go);
            foreach (var c in go.mComponents) { if (c is MonoBehaviour mb) Forget(mb); c.mDestroyed = true; }
            go.mDestroyed = true;
        }
        static void Forget(MonoBehaviour mb)
        {
            sBehaviours.Remove(mb);
            StopCoroutines(mb, x => true);
        }
    }
}
