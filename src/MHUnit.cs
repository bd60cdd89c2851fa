/*
 * Owns the player unit and the section unit trays, and turns input events into calls on the
 * player's state machine. Initialize hooks the frame update and events and creates the
 * UnitFactory, and Start initialises it. CreatePre builds the player and enables updates. Each
 * frame the player, then the section trays (finished ones are dropped), then the common tray are
 * updated. Input acts only while the player exists, is alive and operation is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
//这个不需要关连业务，所以扩展的时候要注意
public class MHUnit : ModuleHandlerBase
{

    private MHGlobalData mGlobalData;
    private MHGlobalRes mGlobalRes;
    private MHUIMgr mUIMgr;
    private MHMap mhMap;
    //----------------

    private bool mIsStart;
    private bool mCanOperation;

    private SpritePair mPalyerPair;

   
    //--------------
    private UnitFactory mFactory;

    private List<SectionUnitTray> mSctionUnitList;
    protected SectionUnitTray mCommonSectionTray;
    public SpritePair mainPlayer
    {
        get
        {
            return mPalyerPair;
        }
    }
    private void Update(TimeTick _tt)
    {
        if (!mIsStart)
        {
            return;
        }
        //主角的界面位置
        if (mPalyerPair != null)
        {
            mPalyerPair.Update();
        }

        // A finished tray is removed without a final Update, and i is decremented so the element
        // that shifts into slot i is not skipped.
        for (int i = 0; i < mSctionUnitList.Count; i++)
        {
            if (mSctionUnitList[i].mIsDone)
            {
                mSctionUnitList.RemoveAt(i);
                i--;
            }
            else
            {
                mSctionUnitList[i].Update();
            }
        }
        if (mCommonSectionTray != null)
        {
            mCommonSectionTray.Update();
        }
    }

    /// <summary>
    /// All three conditions must hold: a player exists, it is not dead and operation is enabled.
    /// </summary>
    protected bool CanFreeToPlay()
    {
        if (mPalyerPair == null)
        {
            return false;
        }
        if (mPalyerPair.mIsDead)
        {
            return false;
        }

        if (!mCanOperation)
        {
            return false;
        }
        return true;
    }

    public List<SectionUnitTray> GetSectionUnitTrays()
    {
        // Returns the live list itself, so caller changes affect what Update processes.
        return mSctionUnitList;
    }

    public void CreatePre()
    {
        // The factory must already be initialised by Start; this also sets mIsStart, which lets
        // Update run.
        mPalyerPair = mFactory.CreatePlayerPair();

        mPalyerPair.StartToMove();

        mIsStart = true;
    }

    public void PlayerReVive()
    {

    }

    public void PrepareMainGame()
    {

    }

    public void StartMainGame()
    {
        mIsStart = true;
        SetCanOperation(true);
    }

    public void RegisterSectionUnitTray(SectionUnitTray _unitTray)
    {
        mSctionUnitList.Add(_unitTray);
    }

    public void SetCommonSection(SectionUnitTray _common)
    {
        mCommonSectionTray = _common;
    }

    /// <summary>
    /// The flag is also mirrored to the operator panel's show mode when that panel exists.
    /// </summary>
    public void SetCanOperation(bool _isoper)
    {
        mCanOperation = _isoper;

        UI_Game_OP mOP = mUIMgr.GetUI(eUIType.Game_OP) as UI_Game_OP;
        if (mOP != null)
        {
            mOP.SetShowMode(mCanOperation);
        }
    }

    public void ResetDownSign()
    {
        mIsDown = false;
    }

    #region 事件处理
    private bool mIsDown = false;//是不是按下

    [EventMethod((int)eGameEentGroup.Base)]
    private void MouseEvent(GEvent_OP_Mouse _event)
    {

        
        if (!CanFreeToPlay())
        {
            return;
        }

        // mIsDown makes StartToAtk fire once per press even if Down repeats; UP always clears it
        // and ends the attack.
        if (_event.mDir == eDirect.Down)
        {
            if (mIsDown == false)
            {
                mIsDown = true;
                mPalyerPair.mStateMachine.StartToAtk();
            }
        }
        else if (_event.mDir == eDirect.UP)
        {
            mIsDown = false;
            mPalyerPair.mStateMachine.EndToAtk();
        }
    }


    [EventMethod((int)eGameEentGroup.Base)]
    private void MouseRightEvent(GEvent_OP_UD _event)
    {
        if (!CanFreeToPlay())
        {
            return;
        }
        // With mState 1, mUD 0 flies up, 1 flies down and a negative value passes mValue on; any
        // other positive mUD does nothing. Any other mState returns the player to the middle.
        if (_event.mState == 1)
        {
            if (_event.mUD == 0)
            {
                mPalyerPair.mStateMachine.UpFly();
            }
            else if (_event.mUD == 1)
            {
                mPalyerPair.mStateMachine.DownFly();
            }
            else if (_event.mUD < 0)
            {
                mPalyerPair.mStateMachine.UpDownFly(_event.mValue);
            }
        }
        else
        {
            mPalyerPair.mStateMachine.BackMid();
        }
    }
    #endregion

    public override void Initialize(StageBase _stage)
    {
        base.Initialize(_stage);
        TimeInterface.AddFrame(Update);
        EventInterface.RegistEventListener(this);
        // Listening is registered both locally and globally; Destory removes both registrations.
        EventInterface.RegistEventListenerGlobal(this);

        mGlobalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGlobalRes = ToolInterface.GetGlobleMoudleHandler<MHGlobalRes>();
        mUIMgr = ToolInterface.GetMoudleHandler<MHUIMgr>();
        mhMap = ToolInterface.GetMoudleHandler<MHMap>();
        //-----------------------------

        mFactory = new UnitFactory();

        mIsStart = false;

        mSctionUnitList = new List<SectionUnitTray>();
    }
    public override void Start()
    {
        base.Start();
        mFactory.Init();
    }
    public override void Destory()
    {
        // The player is destroyed only if CreatePre ever ran; base.Destory is called last here,
        // after all owned objects are released.
        if (mPalyerPair != null)
        {
            mPalyerPair.Destory();
        }
        mPalyerPair = null;

        mFactory.Destory();
        mFactory = null;


        mSctionUnitList.Clear();
        mCommonSectionTray = null;

        EventInterface.UnRegistEventListener(this);
        EventInterface.UnRegistEventListenerGlobal(this);
        base.Destory();
    }
}
