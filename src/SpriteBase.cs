/*
 * Base sprite entity that records its eSpriteType and the root GameObject holding its colliders.
 * It destroys that root after the Entity teardown, and after the base class stores a handler it
 * calls that handler's Register with this sprite.
 */
using UnityEngine;
using System;
public class SpriteBase : Entity
{
    protected eSpriteType hd;
    public eSpriteType type
    {
        get { return hd; }
    }

    public int mID;

    /// <summary>
    /// 精灵对于的包括碰撞盒的总个根节点
    /// </summary>
    public GameObject mRoot;

    public SpriteBase(eSpriteType _type) : base()
    {
        hd = _type;
    }

    /// <summary>
    /// 精灵对于的包括碰撞盒的总个根节点 ，所有需要释放的东西
    /// </summary>
    /// <param name="_root"></param>
    public virtual void Create(GameObject _root)
    {
        mRoot = _root;
    }

    public override void Destory()
    {
        base.Destory();
        if (mRoot != null)
        {
            UnityEngine.Object.Destroy(mRoot);
            mRoot = null;
        }
    }
    //程序是以下帧函数来驱动的
    public override void Update()
    {
        base.Update();
    }
    public override void AddSpriteHandler(SpriteHandler _handler, bool _isAddUpdate = false)
    {
        base.AddSpriteHandler(_handler, _isAddUpdate);
        _handler.Register(this);
    }
}
