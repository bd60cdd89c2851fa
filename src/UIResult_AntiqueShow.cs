/*
 * Runs the result-screen antique sequence: it works out sun badges and crystals for each collected
 * antique, lays the antiques out in rows of trays, then breaks them row by row while a per-frame
 * callback drives the rows. StartToShow must follow Init. It computes the rewards, builds the rows
 * (which also empties the general handler's antique list) and plays the begin animation. The event
 * from that animation starts the frame loop. Each UI_AntiqueGroupTray moves through states 0 to 5:
 * the top row is shot, its antiques break and send out rewards, then it slides right and drops
 * away while rows still waiting roll up one slot. When every row reaches state 5, the end
 * animation plays; its event hides the root, destroys the rows and broadcasts the finish event.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResult_AntiqueShow
{
    public GameObject mAntiqueRoot;
    protected MHGlobalData mGlodalData;
    protected MHGame mGame;
    protected GLP_GeneralHandler mGeneral;
    protected MHMap mMap;
    protected AnimationEventCall mAnimationEventCall;

    /// <summary>
    /// Run difficulty read from level data at Init; it is passed to both the supply-rate and the
    /// sun-badge lookups.
    /// </summary>
    protected int mRunDifficult = 0;
    protected GameObject mAntiqueTemp;
    protected GameObject mAntiqueGroup = null;
    protected List<UI_AntiqueGroupTray> mAntiqueGroupList = null;
    /// <summary>
    /// Indexed by antique level minus one (levels 1 to 5); filled in CreateSunbadge.
    /// </summary>
    protected List<float> mSupplyRate = null;
    /// <summary>
    /// Per level, how many antiques in a row have yielded no sun badges; a hit resets the count to
    /// zero.
    /// </summary>
    protected List<int> mNoHitAmout = null;
    protected GameObject mLaserTemp;//光效
    protected GameObject mAntiqueBoom;//爆炸
    /// <summary>
    /// Guards EndPlay so the end animation is requested once per show; StartToShow resets it.
    /// </summary>
    protected bool mIsPlayEnd = false;
    protected const string AniNameBegin = "yiwu_begin";
    protected const string AniNameEnd = "yiwu_end";
    protected const string AniNameLaser = "yiwu_jiguang";
    /// <summary>
    /// Copied into the frame tick's end flag each Update, so setting it true stops the frame loop.
    /// </summary>
    protected bool mIsPlayOver = false;
    /// <summary>
    /// Row currently being shot; it is cleared once that row reaches state 3 and the other rows
    /// have been told to roll.
    /// </summary>
    protected UI_AntiqueGroupTray mTopUI;
    public UIResult_AntiqueShow()
    {

    }
    /// <summary>
    /// Must run before StartToShow; it caches module handlers and finds the laser, tray and
    /// explosion templates by child name, hiding them so that only their clones appear.
    /// </summary>
    public void Init(GameObject _Root, AnimationEventCall _animationEvent)
    {
        mAntiqueRoot = _Root;
        mAnimationEventCall = _animationEvent;
        mGlodalData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
        mGame = ToolInterface.GetMoudleHandler<MHGame>();
        mMap = ToolInterface.GetMoudleHandler<MHMap>();
        mRunDifficult = mMap.SecrtionMgr.mLevelDataMgr.runDifficult;
        mGeneral = mGame.mGLP_General;

        mLaserTemp = mAntiqueRoot.FindScriptInChild<Transform>("Laser").gameObject;
        mLaserTemp.SetActive(false);
        mAntiqueGroup = mAntiqueRoot.FindScriptInChild<Transform>("AntiqueGroup").gameObject;
        mAntiqueTemp = mAntiqueGroup.FindScriptInChild<Transform>("AntiqueTray").gameObject;
        mAntiqueTemp.SetActive(false);
        mAntiqueBoom = mAntiqueGroup.FindScriptInChild<Transform>("UI_Antique_Boom").gameObject;
        mAntiqueBoom.SetActive(false);

        mAntiqueGroupList = new List<UI_AntiqueGroupTray>();
        mNoHitAmout = new List<int>();
        mSupplyRate = new List<float>();
    }
    //开始显示
    public void StartToShow()
    {
        mAntiqueRoot.gameObject.SetActive(true);
        // The event call holds a single callback, so it is bound here before the begin animation
        // plays.
        mAnimationEventCall.mEventCallBack = AnimationEventCall;
        // Must precede CreateAntiques, which empties the general handler's antique list after
        // wrapping each entry.
        CreateSunbadge();
        CreateAntiques();
        mAnimationEventCall.PlayAnimation(AniNameBegin);
        mIsPlayEnd = false;
    }
    //动画事件
    public void AnimationEventCall(string _type, string _name)
    {
        if (_name == AniNameBegin)
        {
            StartToShoot();
        }
        else if (_name == AniNameEnd)
        {
            mAntiqueRoot.gameObject.SetActive(false);
            ClearGroup();
            mIsPlayOver = true;
            EventInterface.BroadCastEvent(new Event_UI_ResultEndFinish
            {
                mEndState = eGameResultUIState.Antique
            });
        }
    }
    protected void StartToShoot()
    {
        // With no rows there is nothing to shoot, so the end animation is requested at once.
        if (mAntiqueGroupList.Count <= 0)//如果遗物数量不足直接结束
        {
            EndPlay();
            return;
        }
        mIsPlayOver = false;
        // Registers Update as the per-frame callback; the loop runs until mIsPlayOver is set.
        TimeInterface.AddFrame(Update);
    }
    //删除自己
    public void Destory()
    {
        mIsPlayOver = true;
        ClearGroup();
        mAntiqueRoot = null;
        mNoHitAmout.Clear();
        mSupplyRate.Clear();
        mAntiqueGroupList = null;
        mLaserTemp = null;
        mAntiqueGroup = null;
        mAntiqueTemp = null;
        mMap = null;
        mGame = null;
        mGeneral = null;
        mGlodalData = null;
    }
    //根据遗物数据获得太阳徽章
    protected void CreateSunbadge()
    {
        List<AntiqueData> _antiqueList = mGeneral.mAntiqueList;
        Debug.LogError("获得遗物:" + _antiqueList.Count);
        mNoHitAmout = new List<int>();
        mSupplyRate = new List<float>();
        // Five supply rates, one per antique level; slot i holds level i + 1.
        for (int i = 0; i < 5; i++)
        {
            mSupplyRate.Add(CountDatabase.Get_Antique_SuppleRate(mRunDifficult, i + 1));
            mNoHitAmout.Add(0);
        }
        int _totleSunbadge = 0;
        // Surprise level adds a tenth per level to the multiplier; for example, level 3 adds 0.3.
        float _hitCutSurprise = (mGlodalData.mGameControlData.mSurpriseLevel * 0.1f);
        for (int i = 0; i < _antiqueList.Count; i++)
        {
            AntiqueData _data = _antiqueList[i];
            // A level below 1 is clamped to 1 and written back into the data, so the list lookups
            // stay in range.
            int _type = _data.mLevel - 1;
            if (_type < 0)
            {
                _data.mLevel = 1;
                _type = 0;
                Debug.LogError("!!!???<0");
            }
            float _rate = mSupplyRate[_type];
            int _noHitAmout = mNoHitAmout[_type];

            // Grows with consecutive misses at this level; for example, a rate of 0.1 after 2
            // misses passes 0.2 to the lookup.
            float _hitCut = _rate * _noHitAmout;

            int _sun = CountDatabase.Get_SunBadges_FromAntique(_data.mLevel, _hitCut, mRunDifficult);

            if (_sun > 0)
            {
                mNoHitAmout[_type] = 0;

                // Multiplied by run bonuses plus the surprise term, then truncated; for example,
                // 10 × (1.5 + 0.3) = 18.
                int _finalSun = (int)(_sun * (mGeneral.mGameRunData.mBonuses + _hitCutSurprise));

                _data.mSunBadges = _finalSun;
                _totleSunbadge += _finalSun;
            }
            else
            {
                // On a miss, mSunBadges is not written and the miss count for this level rises by
                // one.
                mNoHitAmout[_type] = mNoHitAmout[_type] + 1;
            }

            // Crystals depend only on level, so they are set whether or not badges were awarded.
            _data.mCrystal = CountDatabase.Get_Crystal_FromAntique(_data.mLevel);
        }
        Debug.LogError("获得金币:" + _totleSunbadge);
    }
    //生成遗物
    protected void CreateAntiques()
    {
        ClearGroup();
        List<AntiqueData> _antiqueList = mGeneral.mAntiqueList;
        if (_antiqueList.Count <= 0)//如果是没有就不处理这个
        {
            return;
        }

        // Records the antique count in run data before the list is cleared below.
        mGeneral.mGameRunData.AddAntiqueAmout(_antiqueList.Count);
        UI_AntiqueGroupTray _group = new UI_AntiqueGroupTray();
        // The row index equals the current row count; it sets the row's start slot and height.
        _group.Init(mAntiqueGroup, mAntiqueGroupList.Count, AntiqueWipeOutEvent);
        mAntiqueGroupList.Add(_group);
        for (int i = 0; i < _antiqueList.Count; i++)
        {
            // A new row is opened only when the next item needs one, so 12 antiques make two full
            // rows and 13 make rows of 6, 6 and 1.
            if (_group.mIsFull)
            {
                _group = new UI_AntiqueGroupTray();
                _group.Init(mAntiqueGroup, mAntiqueGroupList.Count, AntiqueWipeOutEvent);
                mAntiqueGroupList.Add(_group);
            }
            GameObject _single = GameObject.Instantiate(mAntiqueTemp) as GameObject;
            UI_AntiqueSingleTary _uiSingle = new UI_AntiqueSingleTary();
            _uiSingle.Init(_single, _antiqueList[i]);
            _group.AddUISingleTray(_uiSingle);
        }
        //重置UI位置
        for (int i = 0; i < mAntiqueGroupList.Count; i++)
        {
            // Centering runs after all items are added, because the x positions depend on each
            // row's final count.
            mAntiqueGroupList[i].SetItemPos();
        }
        //清空遗物数据
        mGeneral.ClearAllAntique();
    }
    //遗物爆炸
    protected void AntiqueWipeOutEvent(UI_AntiqueSingleTary _single)
    {
        GameObject _obj = GameObject.Instantiate(mAntiqueBoom) as GameObject;
        _obj.SetActive(true);
        _obj.transform.parent = mAntiqueBoom.transform.parent;
        Vector3 _pre = _single.mRoot.transform.position;
        _pre.z -= 50;
        _obj.transform.position = _pre;

        //根据遗物数据换算获得物
        if (_single.mAntiqueData.mSunBadges > 0)//如果有太阳徽章
        {
            Vector3 _posi = _single.mRoot.transform.position;
            _posi.y += 50;
            _posi.x += Random.Range(-50, 50);
            mGlodalData.mFlyItemSystem.CreateSingleSunBadge(_single.mAntiqueData.mSunBadges, _posi, 0, false);
        }

        if (_single.mAntiqueData.mCrystal > 0)//如果有水晶
        {
            Vector3 _posi = _single.mRoot.transform.position;
            _posi.y += 50;
            _posi.x += Random.Range(-50, 50);
            mGlodalData.mFlyItemSystem.CreateSingleCrystal(_single.mAntiqueData.mCrystal, _posi, 0, false);
        }
    }
    //更新遗物界面
    protected void Update(TimeTick _tt)
    {
        // Written before the early return, so the tick learns the loop is over on the same frame.
        _tt.mEnd = mIsPlayOver;
        if (mIsPlayOver)
        {
            return;
        }

        // State 3 means the top row has broken everything and is sliding right; rows still in
        // state 0 then roll up one slot, and clearing mTopUI makes this happen once per top row.
        if (mTopUI != null && mTopUI.mState == 3)//往右推完后开始滚动
        {
            for (int i = 0; i < mAntiqueGroupList.Count; i++)
            {
                mAntiqueGroupList[i].RollToMove();
            }
            mTopUI = null;
        }
        int DoneAmount = 0;//完成的界面数量，如果全部完成了代表结束了
        for (int i = 0; i < mAntiqueGroupList.Count; i++)
        {
            UI_AntiqueGroupTray _uiGroup = mAntiqueGroupList[i];
            // State 1 is set only for a row whose slot index has reached 0; shooting it also fires
            // the laser effect.
            if (_uiGroup.mState == 1)//如果第一个等待发射
            {
                mTopUI = _uiGroup;
                mTopUI.Shoot();
                ShootLaser();
            }
            // Runs right after Shoot, so a row starts breaking items on the same frame it is shot.
            _uiGroup.Update();
            if (_uiGroup.mState == 5)//如果已经滚动结束
            {
                ++DoneAmount;
            }
        }
        // Keeps running after EndPlay until the end-animation event sets mIsPlayOver; mIsPlayEnd
        // stops repeated requests.
        if (DoneAmount >= mAntiqueGroupList.Count)//如果所有的都完成了，调用结束状态
        {
            EndPlay();
        }
    }
    //发射效果
    protected void ShootLaser()
    {
        GameObject _obj = GameObject.Instantiate(mLaserTemp) as GameObject;
        _obj.SetGameObjectParent(mAntiqueTemp.transform.parent);
        _obj.transform.position = mAntiqueTemp.transform.position;
        _obj.SetActive(true);
        mAnimationEventCall.PlayAnimation(AniNameLaser);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uilaser);
    }
    //清理群
    protected void ClearGroup()
    {
        for (int i = 0; i < mAntiqueGroupList.Count; i++)
        {
            mAntiqueGroupList[i].Destory();
        }
        mAntiqueGroupList.Clear();
    }
    protected void EndPlay()
    {
        if (mIsPlayEnd)
        {
            return;
        }
        mIsPlayEnd = true;
        mAnimationEventCall.PlayAnimation(AniNameEnd);
    }
}
/// <summary>
/// One row of up to six antique slots under its own root; Update advances its tween and, while
/// shooting, breaks one antique per call.
/// </summary>
public class UI_AntiqueGroupTray
{
    public int mIndex;
    public GameObject mParent;
    public GameObject mRoot;
    public List<UI_AntiqueSingleTary> mAntiqueList = null;
    public bool mIsFull = false;
    protected ValueTween mTween = null;
    public int mRunIndex;
    public float mTargetHight;//移动的目标位置

    /// <summary>
    /// Row spacing, item spacing, row capacity and base tween duration; the tween durations scale
    /// from mMoveTime.
    /// </summary>
    protected float mHeightPre = 220f;
    protected float mWidthPre = 175f;
    protected int mMaxItem = 6;
    protected float mMoveTime = 1f;

    public int mState;              //状态：0等待移动 1等待发射 2发射中 3右推 4移出屏幕 5滚动结束
    protected AntiqueWipeOut mWipeOutCallBack;
    public UI_AntiqueGroupTray()
    {

    }
    public void Init(GameObject _parent, int _index, AntiqueWipeOut _wipeOut)
    {
        mParent = _parent;
        mIndex = _index;
        mRunIndex = mIndex;
        mAntiqueList = new List<UI_AntiqueSingleTary>();
        mRoot = new GameObject();
        mRoot.SetGameObjectParent(mParent.transform);
        // Rows stack downward by index; for example, index 2 sits at y = -440.
        mRoot.transform.localPosition = new Vector3(0,-(mIndex * mHeightPre));
        mIsFull = false;
        mState = 0;
        if (mRunIndex == 0)//如果开始是第一个开始，直接调整状态为第一个
        {
            mState = 1;
        }
        mWipeOutCallBack = _wipeOut;
        mTween = new ValueTween();
    }
    //删除自己
    public void Destory()
    {
        mTween = null;
        mParent = null;

        GameObject.Destroy(mRoot);

        for (int i = 0; i < mAntiqueList.Count; i++)
        {
            mAntiqueList[i].Destory();
        }

        mAntiqueList.Clear();

        mAntiqueList = null;
    }
    //添加遗物
    public void AddUISingleTray(UI_AntiqueSingleTary _antique)
    {
        _antique.mRoot.SetGameObjectParent(mRoot.transform);
        mAntiqueList.Add(_antique);
        if (mAntiqueList.Count >= mMaxItem)
        {
            mIsFull = true;
        }
    }
    //直接设置居中UI的x坐标（集成在特定位置）
    public void SetItemPos()//自动添加数据的坐标
    {
        // Centers the row on x = 0; for example, 3 items give a total of 350, start at -175, and
        // sit at -175, 0 and 175.
        int _totle = (mAntiqueList.Count - 1) * (int)mWidthPre;
        float _start = -_totle * 0.5f;
        for (int i = 0; i < mAntiqueList.Count; i++)
        {
            mAntiqueList[i].mRoot.transform.localPosition = new Vector3(_start + (i * mWidthPre), 0);
        }
    }
    //发射开始
    public void Shoot()
    {
        mState = 2;
    }
    //移动事件
    protected void MoveEventBack(float _value, bool isDone)
    {
        Vector3 _posi = mRoot.transform.localPosition;
        _posi.y = _value;
        mRoot.transform.localPosition = _posi;
        if (isDone)//如果移动完成
        {
            if (mState == 4)
            {
                mState = 5;
            }
            if (mState == 0 && mRunIndex == 0)
            {
                mState = 1;
            }
        }
    }
    //滚动去下一个格子
    public void RollToMove()
    {
        // Only waiting rows move; for example, slot 2 becomes slot 1 and the row tweens to y =
        // -220.
        if (mState == 0)
        {
            mRunIndex--;
            mTargetHight = -(mRunIndex * mHeightPre);
            Vector3 _posi = mRoot.transform.localPosition;
            mTween.Start(_posi.y, mTargetHight, mMoveTime, MoveEventBack);
        }
    }
    //滚动到特定位置
    protected void MoveRightEventBack(float _value, bool isDone)
    {
        Vector3 _posi = mRoot.transform.localPosition;
        _posi.x = _value;
        mRoot.transform.localPosition = _posi;
        // When the slide right completes, the same tween is reused to drop the row to y = -2000;
        // MoveEventBack then moves it to state 5.
        if (isDone && mState == 3)
        {
            mState = 4;
            _posi = mRoot.transform.localPosition;
            mTween.Start(_posi.y, -2000, mMoveTime * 0.9f, MoveEventBack, EaseType.easeInCirc);
        }
    }
    //滚动出去
    protected void RollToRight()
    {
        mState = 3;
        Vector3 _posi = mRoot.transform.localPosition;
        // Slides x to 100 over 0.8 times the base duration; state 3 stops the shooting branch in
        // Update.
        mTween.Start(_posi.x, 100, mMoveTime * 0.8f, MoveRightEventBack, EaseType.easeInCirc);
    }
    //更新遗物
    public void Update()
    {
        // The tween is advanced every call, before the state checks, so moves progress in any
        // state.
        mTween.Update();
        if (mState == 2)//射击中
        {
            UI_AntiqueSingleTary _single = null;
            // Picks the first unbroken antique, so each call breaks at most one, in list order.
            for (int i = 0; i < mAntiqueList.Count; i++)
            {
                if (mAntiqueList[i].mIsDone == false)
                {
                    _single = mAntiqueList[i];
                    break;
                }
            }
            if (_single == null)
            {
                RollToRight();
            }
            else
            {
                _single.WipeOut();
                mWipeOutCallBack.Invoke(_single);
            }
        }
    }
}
/// <summary>
/// One antique slot: its cloned object, the data it shows and whether it has been broken.
/// </summary>
public class UI_AntiqueSingleTary
{
    public GameObject mRoot;
    public AntiqueData mAntiqueData;//数据
    public bool mIsDone;//是否已经击碎
    protected tk2dSprite mIcon;
    public UI_AntiqueSingleTary()
    {

    }
    //初始化
    public void Init(GameObject _root, AntiqueData _data)
    {
        mRoot = _root;
        mAntiqueData = _data;
        mRoot.SetActive(true);
        mIcon = mRoot.FindScriptInChild<tk2dSprite>("Sprite");
        // Sprite name is "A", then the scene, then "_", then the level.
        string _level = "A" + mAntiqueData.mScene + "_" + mAntiqueData.mLevel;
        mIcon.SetSprite(_level);
        mIsDone = false;
    }
    //击碎  - 显示特效表现
    public void WipeOut()
    {
        mIsDone = true;
        mIcon.gameObject.SetActive(false);
        ToolInterface.GetGlobleMoudleHandler<MHGlobalData>().PlayAudio(eSoundPlay.g_uiantiquebreak);
    }
    //删除自己
    public void Destory()
    {
        mAntiqueData = null;
        mRoot = null;
        mIcon = null;
    }
}
