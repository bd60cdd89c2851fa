/*
 * Throws a hit sprite off along its own path. Its horizontal speed starts fast and decays
 * linearly, a random vertical drift is added, and a Rotate2D spin is attached. All colliders are
 * switched off at Init and switched back on by a 0.75-second TimeTick, so the sprite cannot
 * collide right away. Update ticks that timer and moves the entity every frame, whether or not a
 * trigger is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class EH_2DHitSprite : EH_2DMoveBase
{
    private SpriteUnit mSpriteUnit;
    protected float mReduceSpeed;
    protected float mRunSpeed;
    protected float mUDSpeed;
    protected TimeTick mTimetick;
    protected List<Collider2D> mColliderList;

    public void Init(SpriteUnit _unit)
    {
        mSpriteUnit = _unit;

        mReduceSpeed = 300f;
        // Horizontal speed starts 400 above the shared sprite speed. It then loses 300 per second,
        // so with sprite speed S it reaches zero after (S+400)/300 seconds and turns negative
        // after that.
        mRunSpeed = SpeedData.mSpriteSpeed + 400;
        // The integer Range gives a whole-number vertical drift from -100 to 99 per second.
        mUDSpeed = Random.Range(-100, 100);

        mTimetick = new TimeTick();
        mTimetick.Init(0.75f, TimeEvent);
        mTimetick.Start();

        // Gathers child colliders plus the root's own collider, so that SetCollider can toggle
        // them all together.
        mColliderList = ToolsEx.FindScriptInChilds<Collider2D>(mSpriteUnit.mRoot);
        Collider2D tstCom = mSpriteUnit.mRoot.GetComponent<Collider2D>();
        if (tstCom != null)
        {
            mColliderList.Add(tstCom);
        }
        SetCollider(false);

        Rotate2D rt = mSpriteUnit.mRoot.AddComponent<Rotate2D>();
        // The spin scales with the drift. Drift 50 gives -300, while drift -100 gives 0, meaning
        // no spin.
        rt.mRotateSpeed = -(200f + mUDSpeed*2);
        
    }

    protected void SetCollider(bool _isOpen)
    {
        for (int i = 0; i < mColliderList.Count; i++)
        {
            mColliderList[i].enabled = _isOpen;
        }
    }

    protected void TimeEvent(TimeTick _tt) 
    {
        SetCollider(true);
    }

    /// <summary>
    /// Tween-style callback that overwrites the run speed with the tweened value. isDone is
    /// ignored.
    /// </summary>
    protected void FirstRunValue(float _value, bool isDone)
    {
        mRunSpeed = _value;
    }

    protected void BackRunValue(float _value, bool isDone)
    {
        mRunSpeed = _value;
    }

    protected void UpdateMove()
    {
        Vector3 position = mEntity.mRoot.transform.position;
        // Speed is decayed before it is applied, so this frame's step already uses the reduced
        // speed.
        mRunSpeed -= TimeMgr.deltaTime * mReduceSpeed;
        position.x += mRunSpeed * TimeMgr.deltaTime;

        position.y += TimeMgr.deltaTime * mUDSpeed;
        mEntity.mRoot.transform.position = position;    
    }

    public override void CreateEnd()
    {

    }

 
    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
    }

    public override void Destory()
    {
        base.Destory();
        mSpriteUnit = null;
        mColliderList.Clear();
        mColliderList = null;
    }

    public override void Update()
    {        
        if(mTimetick != null)
        {
            mTimetick.Update();
        }

        UpdateMove();
    }
}
