/*
 * Owns SpriteHandler objects, a subset of them that gets per-frame Update, and a private EventBus
 * that every handler added through the base AddSpriteHandler joins. Other objects can join the
 * same bus, and CreateEnd, Update and Destory fan out over copies of the lists.
 */
using System.Collections.Generic;

/// <summary>
/// 实体：持有处理器(SpriteHandler)，实体内的事件只发给处理器和侦听者
/// </summary>
public class Entity
{
    protected List<SpriteHandler> mHandlerList = new List<SpriteHandler>();
    protected List<SpriteHandler> mUpdateList = new List<SpriteHandler>();
    protected EventBus mEventBus = new EventBus();

    public Entity()
    {
    }

    public virtual void AddSpriteHandler(SpriteHandler _handler, bool _isAddUpdate = false)
    {
        mHandlerList.Add(_handler);
        if (_isAddUpdate)
        {
            mUpdateList.Add(_handler);
        }
        // This lets BroadCastEvent reach the handler's event methods.
        mEventBus.RegistListenerEvent(_handler);
    }

    public T GetEntityHandler<T>() where T : SpriteHandler
    {
        for (int i = 0; i < mHandlerList.Count; i++)
        {
            // Returns the first handler in add order that is a T, subclasses included; returns
            // null when there is none.
            T handler = mHandlerList[i] as T;
            if (handler != null)
            {
                return handler;
            }
        }
        return null;
    }

    public List<SpriteHandler> GetHandlerList()
    {
        return mHandlerList;
    }

    public void AddEventListener(object _obj)
    {
        mEventBus.RegistListenerEvent(_obj);
    }

    public void RemoveEventListener(object _obj)
    {
        mEventBus.DeleteListenerEvent(_obj);
    }

    public void BroadCastEvent(object _event)
    {
        mEventBus.BroadCastEvent(_event);
    }

    //数据都设置好后调用
    public virtual void CreateEnd()
    {
        // Looping over a copy keeps the pass valid if a handler adds handlers while it runs.
        SpriteHandler[] handlers = mHandlerList.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].CreateEnd();
        }
    }

    public virtual void Update()
    {
        SpriteHandler[] handlers = mUpdateList.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].Update();
        }
    }

    public virtual void Destory()
    {
        SpriteHandler[] handlers = mHandlerList.ToArray();
        // Because the lists are cleared first, GetEntityHandler and Update see empty lists while
        // the handlers are torn down.
        mHandlerList.Clear();
        mUpdateList.Clear();
        for (int i = 0; i < handlers.Length; i++)
        {
            mEventBus.DeleteListenerEvent(handlers[i]);
            handlers[i].Destory();
        }
    }
}
