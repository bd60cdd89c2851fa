// Stand-in of the Unity engine: Instantiate's copy of objects, hierarchies and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();
        static readonly MethodInfo sMemberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentNullException(nameof(original), "Instantiate needs an object to copy");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A shallow copy here, so reference fields such as lists stay shared with the
                // original, while Unity's Instantiate copies the serialized data.
                var copy = (Object)sMemberwise.Invoke(original, null);
                copy.mId = new Object().mId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool making = EngineLoop.sMakingAsset;
            EngineLoop.sMakingAsset = false;
            GameObject root;
            try { root = CopyTree(srcGo, map); }
            finally { EngineLoop.sMakingAsset = making; }
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            if (parent != null) { rt.mParent = parent; parent.mChildren.Add(rt); }
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (parent == null || worldStays) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
            if (root.activeInHierarchy) EngineLoop.Activation(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { mActive = src.mActive, tag = src.tag, layer = src.layer };
            var t = go.transform; var st = src.transform;
            t.mLocalPos = st.mLocalPos; t.mLocalRot = st.mLocalRot; t.mLocalScale = st.mLocalScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (var ch in st.mChildren)
            {
                var cc = CopyTree(ch.gameObject, map).transform;
                cc.mParent = t;
                t.mChildren.Add(cc);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            for (var k = src.GetType(); k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
            {
                bool engine = k.Assembly == typeof(Object).Assembly;
                foreach (var f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Fields of non-engine types are copied only when public and not readonly or
                    // NonSerialized, so private fields marked SerializeField keep their
                    // new-instance values here, though Unity copies them.
                    if (!engine && (!f.IsPublic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
                    var v = engine ? Remap(f.GetValue(src), map) : Copy(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).mEnabled = b.mEnabled;
            if (dst is Component dc) dc.AfterClone();
        }
        static object Remap(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out var m) ? m : v;

        static object Copy(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is Object || type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return Remap(v, map);
            if (depth > 7) return Skip;
            if (v is Array a && a.Rank == 1)
            {
                var et = type.GetElementType();
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), et, map, depth + 1); if (e != Skip) n.SetValue(e, i); }
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) { var e = Copy(x, et, map, depth + 1); n.Add(e == Skip ? null : e); }
                return n;
            }
            var vt = v.GetType();
            if (vt.IsGenericType || !vt.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(vt) || (vt.Namespace ?? "").StartsWith("System")) return Skip;
            var o = Activator.CreateInstance(vt, true);
            CopyFields(v, o, map, depth + 1);
            return o;
        }
    }
}
