/// <summary>
/// 精灵处理器：注册到精灵上，接收精灵内广播的事件
/// </summary>
public class SpriteHandler
{
    /// <summary>
    /// Holds the sprite given to Register and stays null until then.
    /// </summary>
    protected SpriteBase mEntity;

    public SpriteHandler()
    {
    }

    /// <summary>
    /// mEntity is set only here, so an override that skips base leaves it null.
    /// </summary>
    public virtual void Register(SpriteBase _root)
    {
        mEntity = _root;
    }

    //精灵创建结束
    public virtual void CreateEnd()
    {
    }

    public virtual void Destory()
    {
    }

    public virtual void Update()
    {
    }
}
