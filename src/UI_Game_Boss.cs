/*
 * Boss energy-bar panel that slides up from below the screen, tweens its bar toward new values,
 * then slides down and hides itself. Create must run first: Init caches the bar and builds both
 * tweens, which Update advances every frame through UpdateUI. StartToReset places the panel at its
 * lowered y with a full bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Game_Boss : UIEntity
{
    private MHGlobalData mGlobaldata;
    private MHUnit mUnit;

    private tk2dCamera mUICamera;
    protected tk2dUIProgressBar mEnergyBar;

    protected ValueTween mHpTween;      //用血量控制血条
    protected float mLastHp;            //额外增加的
    protected int mMoveState;
    protected float mBaseY;
    protected float mUpY;
    protected ValueTween mMoveTween;

    public UI_Game_Boss()
        : base(eUIType.GameBoss)
    {
        
    }

    private void Init()
    {
        mGlobaldata = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mUnit = ToolInterface.GetMoudleHandler<MHUnit>();
        mUICamera = mGlobaldata.mUICamera;
        mEnergyBar = ToolsEx.FindScriptInChild<tk2dUIProgressBar>(mRoot, "Energy_ProgressBar");  
        mMoveTween = new ValueTween();
        mHpTween = new ValueTween();

        // Both heights are offsets from half the screen height: with a 720-high screen, mBaseY is
        // -460 (hidden below) and mUpY is -317.
        mBaseY = -DisplayTool.mScreenHeight * 0.5f - 100;
        mUpY = -DisplayTool.mScreenHeight * 0.5f + 43;
    }

    public void StartToReset()
    {
        mLastHp = 1;
        mEnergyBar.Value = 1;
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = mBaseY;
        mRoot.transform.localPosition = _pos;
    }

    public void SetHp(float _value)
    {
        if (mLastHp == _value)
        {
            return;
        }
        // Each change restarts the 1 s tween from the last requested value, and mLastHp jumps to
        // the target at once. A value that arrives mid-tween therefore starts from the previous
        // target, not from what the bar shows.
        mHpTween.Start(mLastHp, _value, 1, HpTweenEvent, EaseType.easeInOutBounce);
        mLastHp = _value;
    }

    //缓慢整体上浮
    public void StartToGoUpEntirety()
    {
        mMoveTween.Start(mBaseY, mUpY, 3, UpTweenEvent, EaseType.easeInCirc);

    }

    //缓慢下浮
    public void StartToGoDownEntirety()
    {
        // Going down takes 1.5 s against 3 s going up, and DownTweenEvent hides the panel when it
        // ends. Going up never calls OnShow, so the panel must be shown separately.
        mMoveTween.Start( mUpY, mBaseY, 1.5f, DownTweenEvent, EaseType.easeOutCirc);
    }

    public void UpTweenEvent(float _value, bool isDone)
    {
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = _value;
        mRoot.transform.localPosition = _pos;
    }

    public void DownTweenEvent(float _value, bool isDone)
    {
        Vector3 _pos = mRoot.transform.localPosition;
        _pos.y = _value;
        mRoot.transform.localPosition = _pos;
        if (isDone)
        {
            OnHide();
        }
    }

    public void HpTweenEvent(float _value, bool isDone)//补充血量
    {
        mEnergyBar.Value = _value;
    }


    protected void UpdateUI()
    {
        mMoveTween.Update();
        mHpTween.Update();
    }

    public override void OnShow()
    {
        mRoot.SetActive(true);
    }

    public override void OnHide()
    {
        mRoot.SetActive(false);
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
        mUICamera = null;
        mEnergyBar = null;
    }

    public override void Update()
    {
        base.Update();
        UpdateUI();
    }
}
