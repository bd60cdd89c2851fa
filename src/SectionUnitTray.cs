/*
 * Owns the units created for one section. It counts them by kind as they are added, updates them
 * each frame and culls them by distance from the camera. A repeating timer runs every 0.25 seconds
 * and compares each non-trigger unit's x position with a window reaching 0.8 screen widths on
 * either side of the camera. Units ahead stay hidden until they are first reached, and units
 * behind are hidden once they have been shown. ClearObjs destroys all units, and Destory also
 * stops the timer and makes Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionUnitTray
{
    protected MHCameraMove mCameraMove;

    public SectionTray mSectionTray;
    public bool mIsDone = false;

    //已经创建的单位物件，未初始化
    public List<SpriteUnit> mSpriteList;

    public List<SpriteUnit> mCrystalList;

    protected TimeTick mClearTimer;

    public int mTotal_Crystal;
    public int mTotal_Obstacle;
    public int mTotal_CrystalBox;
    public int mTotal_SpecialReward;
    public int mTotal_Enemy;
    public int mTotal_BossAtk;

    public SectionUnitTray()
    {
    }

    public void SetUP(SectionTray _root)
    {
        mSectionTray = _root;

        mSpriteList = new List<SpriteUnit>();
        mCrystalList = new List<SpriteUnit>();

        mCameraMove = ToolInterface.GetMoudleHandler<MHCameraMove>();

        mClearTimer = new TimeTick();
        // The timer only advances from Update, so culling stops once mIsDone is set.
        mClearTimer.Init(0.25f, PickHandlerTimerEvent, -1, false);
        mClearTimer.Start();
    }

    protected void PickHandlerTimerEvent(TimeTick _tt)
    {
        float cur_camera_x = mCameraMove.CameraPos.x;
        // The margin on each side is 0.8 screen widths: camera x 10 and width 20 give a window
        // from -6 to 26.
        float half_screen = DisplayTool.mScreenWidth * 0.8f;
        float max_x = cur_camera_x + half_screen;
        float min_x = cur_camera_x - half_screen;
            
        for(int i = 0 ;i < mSpriteList.Count;i ++)
        {
            SpriteUnit su = mSpriteList[i];
            if (su.mSpriteStamp.mBaseType == eEditorSpriteType.Trigger)
                continue;

            Vector3 obj_pos = su.mRoot.transform.position;
            if (obj_pos.x > max_x)
            {
                // A unit ahead of the window is hidden only if it has never been shown; a unit
                // already shown keeps its current state.
                if (!su.mIsFirstShow)
                    su.mRoot.SetActive(false);
                continue;
            }

            if (obj_pos.x < min_x)
            {
                // A unit left behind is hidden only after it has been shown once; a unit never
                // shown stays as it is.
                if (su.mIsFirstShow)
                    su.mRoot.SetActive(false);
                continue;
            }

            // Entering the window activates a unit only on its first arrival, so a unit hidden
            // after falling behind is not shown again here.
            if (!su.mIsFirstShow)
            {
                su.mRoot.SetActive(true);
                su.mIsFirstShow = true;
            }
        }
    }

    /// <summary>
    /// Applies the same window to one unit without the first-show rule: it activates the unit
    /// inside the window and deactivates it outside.
    /// </summary>
    protected void CheckInSceneObj(SpriteUnit _spriteUnit)
    {
        float cur_camera_x = mCameraMove.CameraPos.x;
        float half_screen = DisplayTool.mScreenWidth * 0.8f;
        float max_x = cur_camera_x + half_screen;
        float min_x = cur_camera_x - half_screen;
        Vector3 obj_pos = _spriteUnit.mRoot.transform.position;
        if (obj_pos.x > max_x)
        {
            _spriteUnit.mRoot.SetActive(false);
            return;
        }

        if (obj_pos.x < min_x)
        {
            _spriteUnit.mRoot.SetActive(false);
            return;
        }

        _spriteUnit.mRoot.SetActive(true);
    }

    public void AddSpriteUnit(SpriteUnit _spriteUnit)
    {
        // Non-trigger units start hidden and wait for the culling timer to reveal them; triggers
        // keep their current active state.
        if (_spriteUnit.mSpriteStamp.mBaseType != eEditorSpriteType.Trigger)
        {
            _spriteUnit.mRoot.SetActive(false);
        }
        _spriteUnit.mStateMachine.ChangeState(eCommonState.Idle);
        switch (_spriteUnit.mSpriteStamp.mBaseType)
        {
            case eEditorSpriteType.Reward_Crystal:
                mCrystalList.Add(_spriteUnit);
                mTotal_Crystal++;
                break;
            case eEditorSpriteType.Reward_Obstacle:
                // Reward obstacles are counted as crystal boxes or plain obstacles by subtype, and
                // items are counted only for the BOSSAtk subtype.
                SStamp_RewardObstacle SRObs = _spriteUnit.mSpriteStamp as SStamp_RewardObstacle;
                if (SRObs.mSubType == RewardObstacleSubType.CrystalBox)
                {
                    mTotal_CrystalBox++;
                }
                else
                {
                    mTotal_Obstacle++;
                }
                break;
            case eEditorSpriteType.Reward_Special:
                mTotal_SpecialReward++;
                break;
            case eEditorSpriteType.Enemy:
                mTotal_Enemy++;
                break;
            case eEditorSpriteType.Item:
                SStamp_Item si = _spriteUnit.mSpriteStamp as SStamp_Item;
                if (si.mSubType == ItemSubType.BOSSAtk)
                {
                    mTotal_BossAtk++;
                }
                break;
        }

        mSpriteList.Add(_spriteUnit);
    }

    //初始化一次创建后的harader 东西
    public void CreateEndToInitAgain()
    {
        for (int i = 0; i < mSpriteList.Count; i++)
        {
            SpriteUnit su = mSpriteList[i];
            // Calls CreateEnd on every unit added so far; units added later are not covered.
            mSpriteList[i].CreateEnd();

          
        }
    }

    public void Update()
    {
        if (mIsDone)
            return;

        for (int i = 0; i < mSpriteList.Count; i++)
        {
            mSpriteList[i].Update();
        }

        if (mClearTimer != null)
        {
            mClearTimer.Update();
        }
    }

    //清理场上的物件
    public void ClearObjs()
    {
        for (int i = 0; i < mSpriteList.Count; i++)
        {
            mSpriteList[i].Destory();
        }

        mSpriteList.Clear();
        mCrystalList.Clear();
    }

    public void Destory()
    {
        ClearObjs();
        mSpriteList = null;
        mCrystalList = null;
        mSectionTray = null;
        mIsDone = true;

        mClearTimer.Destory();
        mClearTimer = null;
    }
}
