// Stand-in of the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        internal int mId = ++sNextId;
        internal bool mDestroyed;
        internal string mName = "";
        public virtual string name { get => mName; set => mName = value; }
        public int GetInstanceID() => mId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => mId;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static void Destroy(Object obj) => EngineLoop.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => EngineLoop.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mAsset;
        internal string mScene = "Main";
        readonly Transform mTransform;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any number is kept here, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("GameObject") { }
        public GameObject(string name, params Type[] components)
        {
            mName = name;
            mAsset = EngineLoop.sMakingAsset;
            mTransform = new Transform();
            Attach(mTransform);
            if (!mAsset) EngineLoop.sObjects.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public bool activeSelf => mActive;
        public bool activeInHierarchy => !mAsset && !mDestroyed && ActiveChain;
        internal bool ActiveChain => mActive && (mTransform.mParent == null || mTransform.mParent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            mActive = value;
            if (was != activeInHierarchy) EngineLoop.Activation(this, !was);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            if (!mAsset && c is MonoBehaviour mb) EngineLoop.sBehaviours.Add(mb);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in mComponents) if (c is T t && !c.mDestroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c; return null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(mTransform, includeInactive, l);
            return l.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = mTransform; t != null; t = t.mParent)
                if (t.gameObject.ActiveChain && t.gameObject.GetComponent<T>() is T c && c != null) return c;
            return default;
        }
        static void Collect<T>(Transform t, bool inactive, List<T> l)
        {
            var go = t.gameObject;
            if (!inactive && !go.ActiveChain) return;
            foreach (var c in go.mComponents) if (c is T x && !c.mDestroyed) l.Add(x);
            foreach (var ch in t.mChildren.ToArray()) Collect(ch, inactive, l);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                foreach (var go in EngineLoop.sObjects)
                    if (go.transform.mParent == null && go.name == path.Substring(0, i) && go.activeInHierarchy)
                    {
                        var t = go.transform.Find(path.Substring(i + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in EngineLoop.sObjects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public override string name { get => mGameObject?.name; set => mGameObject.name = value; }
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mb.mAwoken && !mDestroyed && mGameObject.activeInHierarchy) EngineLoop.SetLive(mb, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mLive, mStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!mGameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on " + name + ", which is not active: not started");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, null));
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);
    }
}
