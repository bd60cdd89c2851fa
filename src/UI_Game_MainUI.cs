/*
 * Main in-game HUD with hearts for remaining lives, a tweened crystal score, an antique count, the
 * MP display, the skill group and a pause panel. Create runs Init, which finds children by name
 * and wires the button clicks, then registers for events. ResetGame rebuilds the hearts from the
 * main player's pair data, which the HP handler and the per-frame MP update both read. mMoveState
 * tracks the slide tweens of the whole panel and decides whether pausing is allowed. UIHeartIcon
 * wraps one cloned heart object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Game_MainUI : UIEntity
{
    private MHGlobalData mGlobaldata;
    private MHUnit mUnit;
    /// <summary>
    /// Null until the first ResetGame event; until then the heart and MP updates do nothing.
    /// </summary>
    private PairData mPairData;

    private tk2dCamera mUICamera;
    protected UIMpDisplay mUIMpFunction;
    protected GameObject mHeartTemp;
    protected tk2dTextMesh mScoreText;
    protected tk2dTextMesh mAntiqueText;
    protected GameObject mHeartEftTemp;
    protected UISkillGroup mUISkillGroup;

    protected List<UIHeartIcon> mHeartList = new List<UIHeartIcon>();
    protected Tk2DTextDynamicTray mScoreTween;
    /// <summary>
    /// 0 at rest, 1 while a slide tween runs, 2 after sliding up, -1 while hidden; pausing only
    /// toggles at 0.
    /// </summary>
    protected int mMoveState;
    /// <summary>
    /// Vertical slide distance in local units between the rest position 0 and the raised position.
    /// </summary>
    protected float mMoveRange = 600;
    protected ValueTween mMoveTween;

    protected bool mIsPause;
    protected tk2dUIItem mPauseBtn;
    protected GameObject mUIPauseRoot;
    protected tk2dUIItem mBtnBack;
    protected tk2dUIItem mBtnContinue;

    public GameObject mCrystalIconSpr;
    public GameObject mAntiqueIconSpr;

    public UI_Game_MainUI()
        : base(eUIType.Game_MainUI)
    {
        
    }

    private void Init()
    {
        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mUICamera = mGlobaldata.mUICamera;
        // The template stays hidden; CreateHeart makes visible clones of it under the same parent.
        mHeartTemp = ToolsEx.FindScriptInChild<Transform>(mRoot, "HeartTemp").gameObject;
        mHeartTemp.SetActive(false);

        mUIMpFunction = new UIMpDisplay();
        mUIMpFunction.Init(mRoot);
        mScoreText = ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot, "ScoreText");
        mAntiqueText = ToolsEx.FindScriptInChild<tk2dTextMesh>(mRoot, "AntiqueText");
        mPauseBtn = ToolsEx.FindScriptInChild<tk2dUIItem>(mRoot, "PauseBtn");
        mPauseBtn.OnClick += BtnPauseEvent;
        mBtnBack = ToolsEx.FindScriptInChild<tk2dUIItem>(mRoot, "BtnBack");
        mBtnBack.OnClick += BtnBackEvent;
        mBtnContinue = ToolsEx.FindScriptInChild<tk2dUIItem>(mRoot, "BtnContinue");
        mBtnContinue.OnClick += BtnContinueEvent;
        mUIPauseRoot = ToolsEx.FindScriptInChild<Transform>(mRoot, "UI_Pause").gameObject;
        mUIPauseRoot.SetActive(false);
        mHeartEftTemp = ToolsEx.FindScriptInChild<Transform>(mRoot, "UI_Heart_dead").gameObject;
        mHeartEftTemp.SetActive(false);
        mCrystalIconSpr = ToolsEx.FindScriptInChild<Transform>(mRoot, "UI_crystal").gameObject;
        mAntiqueIconSpr = ToolsEx.FindScriptInChild<Transform>(mRoot, "UI_Antique").gameObject;
        mAntiqueText.text = "0";
        mScoreTween = new Tk2DTextDynamicTray();
        mScoreTween.Init(mScoreText);
        mMoveTween = new ValueTween();
        GameObject _skill = ToolsEx.FindScriptInChild<Transform>(mRoot, "SkillGroup").gameObject;
        mUISkillGroup = new UISkillGroup();
        mUISkillGroup.Init(_skill, 8);
    }

    /// <summary>
    /// Makes one clone per remaining life, each 68 units right of the previous one, so three lives
    /// give x offsets 0, 68 and 136 from the template. It needs mPairData, so it only runs from
    /// ResetGame.
    /// </summary>
    protected void CreateHeart()
    {
        Vector3 _Heartbasepos = mHeartTemp.transform.localPosition;
        for (int i = 0; i < mPairData.mLeftLife; ++i)
        {
            GameObject _obj = GameObject.Instantiate(mHeartTemp);
            ToolsEx.SetGameObjectParent(_obj, mHeartTemp.transform.parent);
            _obj.SetActive(true);
            Vector3 _pos = _Heartbasepos;
            _pos.x = _Heartbasepos.x + i * 68;
            _obj.transform.localPosition = _pos;
            UIHeartIcon _heartIcon = new UIHeartIcon();
            _heartIcon.Init(_obj);
            _heartIcon.SetVisible(true);
            mHeartList.Add(_heartIcon);
        }
    }

    protected void SwitchPauseState()
    {
        // Pause requests are ignored while the panel is sliding, raised or hidden.
        if (mMoveState == 0)
        {
            mIsPause = !mIsPause;
            SetPasueUIRootVisiable();
        }
    }

    protected void SetPasueUIRootVisiable()
    {
        // Setting Time.timeScale to 0 stops Unity's scaled time for the whole game, not just this
        // panel.
        mUIPauseRoot.gameObject.SetActive(mIsPause);
        if (mIsPause)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    protected void BtnPauseEvent()//显示PAUSE界面，暂停场景渲染
    {
        SwitchPauseState();
    }

    protected void BtnBackEvent()
    {
        // Restores the normal time scale before broadcasting the return event, so time is not left
        // frozen if the game was paused.
        Time.timeScale = 1;
        Event_UI_GameReturn _ev = new Event_UI_GameReturn();
        EventInterface.BroadCastEvent(_ev);
    }

    protected void BtnContinueEvent()
    {
        SwitchPauseState();
    }

    public void SetSkillSnapShoot()
    {
        mUISkillGroup.SetSkillSnapShoot();
    }

    /// <summary>
    /// Jumps straight to the raised position with no tween and leaves mMoveState unchanged.
    /// </summary>
    public void SetEntiretyToUp()
    {
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = mMoveRange;
        mRoot.transform.localPosition = _pos;
    }

    public void StartToGoUpEntirety()
    {
        // Sets mMoveState to 1 at the start; ValueUpTweenEvent sets it to 2 when done and
        // ValueDownTweenEvent sets it to 0.
        mMoveTween.Start(0, mMoveRange, 1.5f, ValueUpTweenEvent, EaseType.easeInCirc);
        mMoveState = 1;
    }

    public void StartToGoDownEntirety()
    {
        mMoveTween.Start(mMoveRange, 0, 0.5f, ValueDownTweenEvent, EaseType.easeOutCirc);
        mMoveState = 1;
    }

    public void ValueUpTweenEvent(float _value, bool isDone)
    {
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = _value;
        mRoot.transform.localPosition = _pos;
        if (isDone)
        {
            mMoveState = 2;
        }
    }

    public void ValueDownTweenEvent(float _value, bool isDone)
    {
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = _value;
        mRoot.transform.localPosition = _pos;
        if (isDone)
        {
            mMoveState = 0;
        }
    }

    //EventMethod
    [EventMethod(0)]
    protected void GameValueChange(Event_Game_ValueChange _Value)//用于改变booth显示的值，通用
    {
        // RunCrystal counts up through the score tray, while Antique sets the text directly. Other
        // change types are ignored.
        switch (_Value.mChangeType)
        {
            case eChangeValueType.RunCrystal:
                mScoreTween.StartShowValue((int)_Value.mValue);
                break;
            case eChangeValueType.Antique:
                mAntiqueText.text = _Value.mValue.ToString();
                break;
        }
    }

    [EventMethod(0)]
    protected void DeadFront(Event_PairState_DeadFront _dead)
    {

        
    }

    [EventMethod(0)]
    protected void ResetGame(Event_Game_StartToReset _revive)//关卡数据重置通知
    {
        //database数据
        mPairData = mUnit.mainPlayer.mPairData;
        // Hearts are destroyed and recreated on every reset, so their count matches the current
        // mLeftLife.
        ClearHeart();
        CreateHeart(); 
        SetSkillSnapShoot();
        mUIMpFunction.SetMpData(mPairData);
    }

    [EventMethod(0)]
    protected void PlayerHpChange(Event_State_HpChange _change)
    {
        if (_change.mHpChange < 0 && mPairData != null)
        {
            // Uses the current mLeftLife as the index. If it has already dropped from 3 to 2,
            // index 2 is the third heart, the one UpdateHeart then hides.
            int _changeindex = mPairData.mLeftLife;
            UIHeartIcon _heart = mHeartList[_changeindex];
            //播放粉碎动画
            
            PlayHeartEffect(_heart.mRoot.transform.position);
        } 
        // Runs for every HP change, gains included, so the visible hearts always follow mLeftLife.
        UpdateHeart();
    }

    protected void UpdateBar()
    {
        if (mPairData != null)
        {
            mUIMpFunction.UpdateMp(mPairData);
        }
    }

    protected void UpdateHeart()
    {
        if (mPairData != null)
        {
            for (int i = 0; i < mHeartList.Count; i++)
            {
                // Hearts whose index is below mLeftLife stay visible; with mLeftLife 2, indices 0
                // and 1 show and the rest are hidden.
                if (i <= mPairData.mLeftLife - 1)
                {
                    mHeartList[i].SetVisible(true);
                }
                else
                {
                    mHeartList[i].SetVisible(false);
                }
            }
        }
    }

    protected void ClearHeart()
    {
        for (int i = 0; i < mHeartList.Count; i++)
        {
            mHeartList[i].Destory();
        }
        mHeartList.Clear();
    }

    protected void ReStartClick()
    {
    }
    

    protected void UpdateUI()
    {
        UpdateBar();
    }

    protected void PlayHeartEffect(Vector3 _pos)
    {
        GameObject _obj = GameObject.Instantiate(mHeartEftTemp);
        _obj.SetActive(true);
        // Assigning transform.parent keeps the world position, and the next line then places the
        // clone over the lost heart's world position.
        _obj.transform.parent = mHeartEftTemp.transform.parent;
        _obj.transform.position = _pos;
        ToolsEx.SetObjParticleSystemEnable(true, _obj);
    }

    public override void OnShow()
    {
        mRoot.SetActive(true);
        mMoveState = 0;
        mIsPause = false;
    }

    public override void OnHide()
    {
        mRoot.SetActive(false);
        // -1 blocks pausing while the panel is hidden.
        mMoveState = -1;
    }

    public override void Create(GameObject _root)
    {
        base.Create(_root);
        Init();
        EventInterface.RegistEventListener(this);
    }

    public override void Destory()
    {
        base.Destory();
        EventInterface.UnRegistEventListener(this);
        mGlobaldata = null;
        mUnit = null;
        mPairData = null;
        mUICamera = null;
        mHeartTemp = null;
        mScoreText = null;
        mAntiqueText = null;
        // Destroys the cloned heart objects themselves, not just the list entries.
        ClearHeart();
        mScoreTween.Destory();
        mScoreTween = null;
        mUIMpFunction.Destory();
        mUIMpFunction = null;
        mUISkillGroup.Destory();
        mUISkillGroup = null;
    }

    public override void Update()
    {
        base.Update();
        UpdateUI();
        mScoreTween.Update();
        mMoveTween.Update();
    }
}

/// <summary>
/// One heart slot. SetVisible toggles only the inner Heart child, so the slot stays in the layout,
/// while Destory removes the whole cloned object.
/// </summary>
public class UIHeartIcon
{
    public GameObject mRoot;
    public GameObject mHeart;

    public void Init(GameObject _root)
    {
        mRoot = _root;
        mHeart = ToolsEx.FindScriptInChild<Transform>(mRoot, "Heart").gameObject;
    }

    public void SetVisible(bool _visible)
    {
        mHeart.gameObject.SetActive(_visible);
    }

    public void Destory()
    {
        GameObject.Destroy(mRoot);
    }
}
