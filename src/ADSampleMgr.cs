/*
 * Uses animation clips as progress curves. Create finds every Animation under a root and wraps
 * each in an ADCollector, keyed by its GameObject name; GetADCollector looks one up later. Sample
 * turns 0-1 progress into a clip time, poses the animated object and returns the node the caller
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;

//动画曲线采样：采样预制体下每个带Animation的子节点是一条曲线，以节点名取用
public class ADSampleMgr
{
    protected GameObject mRoot;
    protected Dictionary<string, ADCollector> mCollectors = new Dictionary<string, ADCollector>();

    public void Create(GameObject _root)
    {
        mRoot = _root;
        List<Animation> anims = mRoot.FindScriptInChilds<Animation>();
        for (int i = 0; i < anims.Count; i++)
        {
            ADCollector collector = new ADCollector();
            collector.Create(anims[i]);
            // Assigning by indexer means two animated nodes with the same name keep only the later
            // one.
            mCollectors[anims[i].gameObject.name] = collector;
        }
    }

    public ADCollector GetADCollector(string _name)
    {
        ADCollector collector = null;
        if (!mCollectors.TryGetValue(_name, out collector))
        {
            // An unknown name logs an error and returns null.
            Debug.LogError("没有动画采样数据:" + _name);
        }
        return collector;
    }
}

//一条动画曲线：按0-1进度采样后返回被驱动的节点
public class ADCollector
{
    protected Animation mAnimation;
    protected AnimationClip mClip;
    protected GameObject mTarget;

    public void Create(Animation _anim)
    {
        mAnimation = _anim;
        mClip = _anim.clip;
        Transform root = _anim.transform;
        // The node read by callers is the first child, or the Animation's own object when it has
        // no children.
        mTarget = root.childCount > 0 ? root.GetChild(0).gameObject : root.gameObject;
    }

    public GameObject Sample(float _value)
    {
        // Progress is scaled by clip length: 0.5 on a 2-second clip samples at 1 second. Values
        // outside 0-1 are not clamped here.
        mClip.SampleAnimation(mAnimation.gameObject, _value * mClip.length);
        return mTarget;
    }
}
