/*
 * Base for all sprite states. Create stores the owning sprite in mSprite, which subclasses use to
 * reach and broadcast to their sprite. The other hooks are empty defaults, and CanExit always
 * allows leaving.
 */
using UnityEngine;

public class SpriteStateBase 
{
    public SpriteBase mSprite;
    public bool mIsDone;
    public SpriteStateBase() { }
    public virtual void Create(SpriteBase _entity)
    {
        mSprite = _entity;
    }

    public virtual bool CanExit(SpriteStateBase _data)
    {
        return true;
    }
    
    public virtual void Enter()
    {

    }

    public virtual void Exit()
    {

    }

    public virtual void Update()
    {

    }
}
