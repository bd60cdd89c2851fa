/*
 * Base lifecycle for a named logic processor: Initialize clears mIsDone and Exit sets it, after
 * which LogicProcessMgr removes and destroys the processor on its next Update.
 */
using UnityEngine;

public class GameLP
{
    public string mName;
    public bool mIsDone;
    public GameLP(string _name)
    {
        this.mName = _name;
    }
    public virtual void Initialize()
    {
        mIsDone = false;
    }
    public virtual void Start()
    {
    }

    public virtual void Exit()
    {
        this.mIsDone = true;
    }
    public virtual void Destory()
    {
    }
    public virtual void Update()
    {
    }
}
