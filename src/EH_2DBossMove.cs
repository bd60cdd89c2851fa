/*
 * Moves a boss in 2D with two separate tweens, one for Y and one for X, and advances them only
 * while the unit's trigger is active. Y moves go to a target height, timed either from the base
 * speed or from a given duration. X moves go to the forward line, the standard line or a given x.
 * In to-and-fro mode, each finished X leg starts the next leg toward the other line. Every
 * finished X tween broadcasts Event_BOSS_XMoveEnd, and every finished Y tween calls EndMoveEvent.
 * A trigger-sparkle event makes the map's camera manager follow the boss root.
 */
using UnityEngine;

public class EH_2DBossMove : EH_2DMoveBase
{
    private SpriteUnit mSelfUnit;
    private MHMap mMap;

    private SpritePair mSpritePair;
    private MHUnit mUnit;

    protected float mMoveStandardLine;//移动的分界线
    protected float mMoveForwardLine;//向前移动 的分界线

    protected ValueTween mYTween;
    protected ValueTween mXTween;
    /// <summary>
    /// Phase counter for X motion: -1 means no oscillation, 1 means the current leg heads for the
    /// forward line, and 2 means it heads for the standard line.
    /// </summary>
    protected int mIsXToAndFro;//是否来回震荡

    private const float mCountFixX = 100;

    public void Init(SpriteUnit _unit)
    {
        mSelfUnit = _unit;
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mSpritePair = mUnit.mainPlayer;

        // Both lines are fractions of half the screen width. For a 1280-wide screen the standard
        // line is 1280*0.5*0.85 = 544 and the forward line is 480, so the forward line is nearer
        // zero.
        mMoveStandardLine = DisplayTool.mScreenWidth * 0.5f * 0.85f;
        mMoveForwardLine = DisplayTool.mScreenWidth * 0.5f * 0.75f;

        mYTween = new ValueTween();
        mXTween = new ValueTween();
    }

    private void Create()
    {
    }

    [EventMethod(EventFilterType.unlimit)]
    protected void TriggerSparkleEvent(Event_Sprite_TriggerSparkle _trigger)
    {
        //开始摄像机跟踪
        mMap.SecrtionMgr.mCommonMgr.SetObjToFollow(mSelfUnit.mRoot);
    }

    /// <summary>
    /// 以设定速度 到某个高度
    /// </summary>
    /// <param name="_y"></param>
    /// <param name="_speedrate"></param>
    public void YMoveToPos(float _y,float _speedrate = 1f, EaseType _type = EaseType.linear)
    {
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        float distance = UnityEngine.Mathf.Abs(src.y - _y);
        // The duration is distance over mSpeed, then multiplied by _speedrate, so a rate above 1
        // makes the move slower. For example, distance 200 with mSpeed 100 and rate 2 gives a
        // 4-second tween.
        float t = distance / mSpeed;
        mYTween.Start(src.y, _y, t * _speedrate, UpdateYTween, _type);

    }

    /// <summary>
    /// 以设定时间 到某个高度
    /// </summary>
    /// <param name="_y"></param>
    /// <param name="_time"></param>
    public void YMoveToPosByTime(float _y, float _time, EaseType _type = EaseType.linear)
    {
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        mYTween.Start(src.y, _y, _time, UpdateYTween, _type);

    }

    public void XReturnMoveStandardLine()
    {        
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        float distance = UnityEngine.Mathf.Abs(src.x - mMoveStandardLine);
        float t = distance / mSpeed;
        mXTween.Start(src.x, mMoveStandardLine, t, UpdateXTween, EaseType.linear);
        // Setting -1 ends any running to-and-fro cycle, so UpdateXTween will not chain another leg
        // when this move finishes.
        mIsXToAndFro = -1;
    }

    /// <summary>
    /// 以设定时间 到某个横向位置
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_time"></param>
    public void XMoveToPosByTime(float _x, float _time, EaseType _type = EaseType.linear)
    {
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        mXTween.Start(src.x, _x, _time, UpdateXTween, _type);
        mIsXToAndFro = -1;
    }

    public void GotoXForward(float _speedrate = 1f)
    {
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        float distance = UnityEngine.Mathf.Abs(src.x - mMoveForwardLine);
        float t = distance / mSpeed;
        // Uses the same speed-based duration as the Y move. _speedrate scales the time, not the
        // speed.
        mXTween.Start(src.x, mMoveForwardLine,t* _speedrate, UpdateXTween,EaseType.linear);
        mIsXToAndFro = -1;
    }

    public void GotoXToAndFro()
    {
        // Starts at phase 1, so the first leg always heads for the forward line.
        mIsXToAndFro = 1;
        GotoXToAndForSwitch();
    }

    protected void GotoXToAndForSwitch()
    {
        float tstPos = mMoveForwardLine;
        if(mIsXToAndFro == 2)
        {
            tstPos = mMoveStandardLine;
        }
        UnityEngine.Vector3 src = mMoveRoot.transform.localPosition;
        float distance = UnityEngine.Mathf.Abs(src.x -tstPos);
        float t = distance / mSpeed;
        // Each leg takes twice the plain speed-based time and uses sine easing, so the boss slows
        // down at both ends of the swing.
        mXTween.Start(src.x, tstPos,t*2f, UpdateXTween, EaseType.easeInOutSine);
    }

    protected void UpdateYTween(float _value, bool isDone)
    {
        UnityEngine.Vector3 source = mMoveRoot.transform.localPosition;
        source.y = _value;
        mMoveRoot.transform.localPosition = source;

        // Only the final tween step, where isDone is true, reports the end of a Y move.
        if (isDone)
        {
            EndMoveEvent();
        }
    }

    protected void UpdateXTween(float _value, bool isDone)
    {
        UnityEngine.Vector3 source = mMoveRoot.transform.localPosition;
        source.x = _value;
        mMoveRoot.transform.localPosition = source;

        if (isDone)
        {
            // This event fires after every completed X tween, including each oscillation leg.
            XMoveEnd();
            if (mIsXToAndFro > 0)
            {
                // The phase goes 1 to 2, then 2 to 3, which wraps back to 1, so legs alternate
                // between the forward and standard lines for as long as the counter stays
                // positive.
                mIsXToAndFro++;
                if (mIsXToAndFro > 2)
                {
                    mIsXToAndFro = 1;
                }
                GotoXToAndForSwitch();
            }
        }
    }

    protected void XMoveEnd()
    {
        Event_BOSS_XMoveEnd move = new Event_BOSS_XMoveEnd();
        mEntity.BroadCastEvent(move);
    }

    public override void CreateEnd()
    {
        Create();
    }

    public override void StopMove()
    {
        base.StopMove();
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
    }

    public override void Destory()
    {
        base.Destory();
        mSelfUnit = null;
        mSpritePair = null;
        mUnit = null;
    }

    public override void Update()
    {
        // While the trigger is inactive, neither tween is updated, so the boss holds its current
        // local position.
        if (mSelfUnit.mTriggerActive)
        {
            mYTween.Update();
            mXTween.Update();
        }
    }

    public override void StopMisstion()
    {
        base.StopMisstion();
    }
}
