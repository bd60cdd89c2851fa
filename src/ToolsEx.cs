/*
 * Extension helpers for GameObjects. They find components in a hierarchy with inactive objects
 * included, reparent an object and reset its local transform, and set a layer down a whole tree.
 * They also play or stop every child particle system and log an error when an object is null. The
 * named lookup uses its own depth-first search and checks only the first name match for the
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject的查找和设置工具
/// </summary>
public static class ToolsEx
{
    //按名字在子节点中找脚本，不给名字则找第一个
    public static T FindScriptInChild<T>(this GameObject _root, string _name = null) where T : Component
    {
        if (string.IsNullOrEmpty(_name))
        {
            // Passing true includes inactive objects, and GetComponentInChildren checks _root
            // itself before its children.
            return _root.GetComponentInChildren<T>(true);
        }
        // Each child is tested, then its whole subtree, before the next sibling; _root itself is
        // never tested. If the first object with that name lacks T, the result is null, even when
        // a later object with the same name has one.
        Transform child = FindChild(_root.transform, _name);
        return child == null ? null : child.GetComponent<T>();
    }

    static Transform FindChild(Transform _root, string _name)
    {
        for (int i = 0; i < _root.childCount; i++)
        {
            Transform child = _root.GetChild(i);
            if (child.name == _name)
            {
                return child;
            }
            child = FindChild(child, _name);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }

    public static T FindScriptInChildren<T>(this GameObject _root) where T : Component
    {
        return _root.GetComponentInChildren<T>(true);
    }

    public static List<T> FindScriptInChilds<T>(this GameObject _root) where T : Component
    {
        return new List<T>(_root.GetComponentsInChildren<T>(true));
    }

    public static List<T> FindScriptsInChild<T>(this GameObject _root) where T : Component
    {
        return FindScriptInChilds<T>(_root);
    }

    //挂到父节点下并归位
    public static void SetGameObjectParent(this GameObject _obj, Transform _parent)
    {
        // After reparenting, the local values are reset, so the object sits at the parent's origin
        // with no local rotation and unit scale.
        _obj.transform.parent = _parent;
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localRotation = Quaternion.identity;
        _obj.transform.localScale = Vector3.one;
    }

    public static void SetGameObjectLayer(this GameObject _obj, int _layer)
    {
        _obj.layer = _layer;
        foreach (Transform child in _obj.transform)
        {
            SetGameObjectLayer(child.gameObject, _layer);
        }
    }

    public static void SetObjParticleSystemEnable(this GameObject _obj, bool _enable)
    {
        List<ParticleSystem> list = FindScriptInChilds<ParticleSystem>(_obj);
        for (int i = 0; i < list.Count; i++)
        {
            if (_enable)
            {
                list[i].Play();
            }
            else
            {
                list[i].Stop();
            }
        }
    }

    /// <summary>
    /// Same as the extension form, with the arguments in the other order.
    /// </summary>
    public static void SetObjParticleSystemEnable(bool _enable, GameObject _obj)
    {
        SetObjParticleSystemEnable(_obj, _enable);
    }

    public static void Assert(Object _obj, string _msg)
    {
        // The UnityEngine.Object equality also treats destroyed objects as null, so they log the
        // message too.
        if (_obj == null)
        {
            Debug.LogError(_msg);
        }
    }
}
