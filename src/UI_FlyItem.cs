/*
 * Drives one floating reward icon (crystal, antique or sun badge) from when it appears until it
 * destroys itself. StartUIShow stores the display data and can wait on mTimeTick before showing
 * the matching icon. It then plays the FlyItem_UIOut clip and, after the clip's length, tweens the
 * icon to mTargetPos. On arrival it shows the gone effect, credits the reward from the
 * SetLogicData values, plays a sound and destroys itself 0.5 s later. AntiqueShow is a separate
 * path that flies at once, calls the caller's delegate, then shrinks to zero over 2 s. Unity's
 * Update advances whichever tweens and the shared tick have been created.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class UI_FlyItem : MonoBehaviour
{
    public Animation mAnimation;
    public GameObject mCrystalRoot;
    public tk2dTextMesh mCrystalText;
    public GameObject mAntiqueRoot;
    public tk2dSprite mAntique;
    public GameObject mSunBadgeRoot;
    public tk2dTextMesh mSunBadgeText;
    public GameObject mEftCrystalOut;
    public GameObject mEftCoinOut;
    public GameObject mEftAntiqueOut;
    public GameObject mEftAntiqueGone;
    public GameObject mEftCoinGone;
    public GameObject mEftCrystalGone;
    protected eFlyItemType mType;      //Enum[晶核,古董,硬币]，播放动画[动画，寻址方式]
    protected int mScore;              //int
    protected string mName;            //string
    protected Vector3 mTargetPos;      //播放完最后的目标坐标
    protected float mDelayTime;        //延迟时间

    /// <summary>
    /// Created anew for each flight; Update only advances it once it is non-null.
    /// </summary>
    protected Vector3Tween mPosTween;
    /// <summary>
    /// Reward data kept apart from the display data. GetLogicScore and the arrival sound read these
    /// fields, not mType or mScore.
    /// </summary>
    protected eFlyItemType mLogicType;      //Enum[晶核,古董,硬币]
    protected int mLogicScore;              //int
    protected int mLogicLevel;              //关卡
    protected int mLogicScene;              //场景
    protected UIFlyItemEndDelegate mEndEvent;

    protected ValueTween mScaleTween;

    public bool mIsPlayOutSound = false;

    /// <summary>
    /// One tick is set up again for each stage in turn: the optional start delay, the wait for the
    /// out clip, then the 0.5 s delay before destruction.
    /// </summary>
    protected TimeTick mTimeTick = new TimeTick();

    /// <summary>
    /// Antique-only path that plays the out clip and starts flying in the same call, without
    /// waiting for the clip. Speed is 500 units per second, so a target 1000 units away takes 2 s,
    /// and easeOutCirc starts fast and slows near the target.
    /// </summary>
    public void AntiqueShow(string _name, Vector3 _targetPos, UIFlyItemEndDelegate _end)
    {
        ShowAntique(_name);
        mTargetPos = _targetPos;
        mAnimation.Play("FlyItem_UIOut");
        AnimationClip aniclip = mAnimation.GetClip("FlyItem_UIOut");
        mDelayTime = aniclip.length;
        mEndEvent = _end;

        mPosTween = new Vector3Tween();
        var distance = Vector3.Distance(gameObject.transform.position, mTargetPos);
        var time = distance / 500;
        mPosTween.Start(gameObject.transform.position, mTargetPos, time, MoveBaseEvent, EaseType.easeOutCirc);
    }

    /// <summary>
    /// On arrival the caller's delegate runs first with this object. Then a 2 s linear shrink from
    /// 1 to 0 starts, and UpdateScale destroys the object when it finishes.
    /// </summary>
    protected void MoveBaseEvent(Vector3 _value, bool isDone)
    {
        GraphTools.Set2DPos(gameObject, _value.x, _value.y);
        if (isDone)
        {
            mEndEvent(gameObject);

            mScaleTween = new ValueTween();
            mScaleTween.Start(1, 0, 2, UpdateScale, EaseType.linear);
        }
    }

    protected void UpdateScale(float _value, bool isDone)
    {
        gameObject.transform.localScale = new Vector3(_value, _value, _value);
        if (isDone)
        {
            GameObject.Destroy(gameObject);
        }
    }


    /// <summary>
    /// If mLogicType is still None when the flight ends, GetLogicScore logs an error and credits
    /// nothing.
    /// </summary>
    public void SetLogicData(eFlyItemType _type, int _score, int _level, int _scene)//漫游界面专用
    {
        mLogicType = _type;
        mLogicScore = _score;
        mLogicLevel = _level;
        mLogicScene = _scene;
    }

    /// <summary>
    /// A _delayTime of zero or less shows the icon at once, while a positive value defers it
    /// through mTimeTick. _score is only displayed; the amount credited comes from SetLogicData.
    /// </summary>
    public void StartUIShow(eFlyItemType _type, int _score, string _name, Vector3 _targetPos, float _delayTime)//漂流动画专用
    {
        mType = _type;
        mScore = _score;
        mName = _name;
        mTargetPos = _targetPos;

        if (_delayTime > 0)
        {
            mTimeTick.Init(_delayTime, StartToDelayStart, 1, false);
            mTimeTick.Start();
        }
        else
        {
            StartToShowUI();
        }
    }

    protected void StartToDelayStart(TimeTick _tt)
    {
        StartToShowUI();
    }

    protected void StartToShowUI()
    {
        // A type other than these three shows no icon but still plays the animation and the
        // flight.
        switch (mType)
        {
            case eFlyItemType.Crystal: ShowCrystal(mScore); break;
            case eFlyItemType.Antique: ShowAntique(mName); break;
            case eFlyItemType.SunBadge: ShowSunBadge(mScore); break;
        }

        StartUIUpAnimation();
        if (mIsPlayOutSound)
            ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_flyitemout, false);
    }

    /// <summary>
    /// Waits exactly the clip's length, so the rise animation finishes before the movement starts.
    /// </summary>
    public void StartUIUpAnimation()
    {
        mAnimation.Play("FlyItem_UIOut");
        AnimationClip aniclip = mAnimation.GetClip("FlyItem_UIOut");
        mDelayTime = aniclip.length;
        mTimeTick.Init(mDelayTime, StartToWaiteMove, 1, false);
        mTimeTick.Start();
    }

    protected void StartToWaiteMove(TimeTick _tt)
    {
        mPosTween = new Vector3Tween();

        var distance = Vector3.Distance(gameObject.transform.position, mTargetPos);
        // Speed is 800 units per second, so a target 400 units away is reached in 0.5 s, with
        // easeInCirc speeding up toward it.
        var time = distance / 800;

        mPosTween.Start(gameObject.transform.position, mTargetPos, time, MovePosEvent, EaseType.easeInCirc);
    }

    protected void MovePosEvent(Vector3 _value, bool isDone)
    {
        GraphTools.Set2DPos(gameObject, _value.x, _value.y);

        if (isDone)
        {
            // On arrival the effect shows and the reward is credited before destruction is
            // scheduled. The 0.5 s delay leaves the gone effect visible, and the sound is chosen
            // by mLogicType.
            ShowDeadEffect();
            GetLogicScore();
            mTimeTick.Init(0.5f, StartToDestorySelf, 1, false);
            mTimeTick.Start();

            switch (mLogicType)
            {
                case eFlyItemType.Crystal:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.c_getcrystal, false);
                    break;
                case eFlyItemType.SunBadge:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.c_getcrystal, false);
                    break;
                case eFlyItemType.Antique:
                    ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.ui_getantique, false);
                    break;
            }
        }
    }


    //漫游界面
    //0、初始化 放置位置  初始位置
    //1、开始上浮
    //2、执行ease函数  移动到粒子效果 播放粒子
    //3、消失



    public void StartNormalShow(int _type, int _score, string _name)//战斗界面专用
    {

    }

    protected void StartToDestorySelf(TimeTick _tt)
    {
        GameObject.Destroy(gameObject);
    }

    protected void ShowCrystal(int _text)
    {
        mCrystalText.text = _text.ToString();
        mCrystalRoot.SetActive(true);
        mAntiqueRoot.SetActive(false);
        mSunBadgeRoot.SetActive(false);
        mEftCrystalOut.SetActive(true);

    }

    protected void ShowSunBadge(int _text)
    {
        mSunBadgeText.text = _text.ToString();
        mCrystalRoot.SetActive(false);
        mAntiqueRoot.SetActive(false);
        mSunBadgeRoot.SetActive(true);
        mEftCoinOut.SetActive(true);
    }

    protected void ShowAntique(string _name)
    {
        mAntique.SetSprite(_name);
        mCrystalRoot.SetActive(false);
        mAntiqueRoot.SetActive(true);
        mSunBadgeRoot.SetActive(false);
        mEftAntiqueOut.SetActive(true);
    }

    protected void GetLogicScore()
    {
        if (mLogicType == eFlyItemType.None)
        {
            Debug.LogError("出现没有赋值的漂流数据!");
            return;
        }

        // Without a game module nothing is credited and no error is logged.
        MHGame _game = ToolInterface.GetMoudleHandler<MHGame>();
        if (_game == null)
        {
            return;
        }

        GLP_GeneralHandler _general = _game.mGLP_General;
        switch (mLogicType)
        {
            case eFlyItemType.Crystal: _general.GainCrystal(mLogicScore); break;
            case eFlyItemType.SunBadge: _general.GainSunBadge(mLogicScore); break;
            // Antiques are credited by level and scene; mLogicScore is not used for them.
            case eFlyItemType.Antique: _general.GainOneAntiqueRunTime(mLogicLevel, mLogicScene); break;
        }
    }

    protected void ShowDeadEffect()
    {
        switch (mType)
        {
            case eFlyItemType.Crystal: mEftCrystalGone.SetActive(true); break;
            case eFlyItemType.Antique: mEftAntiqueGone.SetActive(true); break;
            case eFlyItemType.SunBadge: mEftCoinGone.SetActive(true); break;
        }

        // After the effect is enabled, all three icon roots are hidden, so only the gone effect
        // stays visible until destruction.
        mCrystalRoot.SetActive(false);
        mAntiqueRoot.SetActive(false);
        mSunBadgeRoot.SetActive(false);
    }

    void Update()
    {
        // The null checks let Update run before any tween has been created.
        if (mPosTween != null)
        {
            mPosTween.Update();
        }

        if (mTimeTick != null)
        {
            mTimeTick.Update();
        }

        if (mScaleTween != null)
        {
            mScaleTween.Update();
        }
    }

    public void Destory()
    {
        GameObject.Destroy(gameObject);
    }
}
