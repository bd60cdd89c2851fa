/*
 * Base for a step with a completion callback: Start stores the EndDelegate, and Destory invokes it
 * once and clears it, so a second Destory does not call it again.
 */
using UnityEngine;

public class LogicStreamBase
{
    public bool mIsDone;
    protected EndDelegate mEndCall;

    public LogicStreamBase()
    {
    }

    public virtual void Initialize()
    {
        mIsDone = false;
    }

    public virtual void Start(EndDelegate _end)
    {
        mEndCall = _end;
    }

    public virtual void Destory()
    {
        if (mEndCall != null)
        {
            mEndCall();
            mEndCall = null;
        }
    }

    public virtual void Update()
    {
    }
}
