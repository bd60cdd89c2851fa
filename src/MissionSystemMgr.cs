/*
 * Tracks mission progress from the mission config table and the save data. SetUpConfig must run
 * first: it builds one tray per config row, indexes the trays by id, splits them into main and
 * treasure lists and records each scene's highest group. LoadSaveData then applies saved states
 * and purchase flags. SetMainMissionState collects the still-UnLock main missions of the current
 * scene and group, advancing the group when none remain, and CheckAllMissionForUnLockMission moves
 * treasure missions past conditions already met. OpenAreaHandler reruns both checks after a
 * purchase, and GetSaveTray turns the trays back into save records.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionSystemMgr {
    public List<MissionTray> mTotalMission;
    public Dictionary<int, MissionTray> mTotoalDicMission;
    public List<MissionTray> mMainMission;
    public List<MissionTray> mTreasureMission;
    /// <summary>
    /// Main missions of the current scene and group that are still in UnLock state;
    /// SetMainMissionState rebuilds this list and RollNextMainMission refills it.
    /// </summary>
    public List<MissionTray> mUnCompleteMission = new List<MissionTray>();
    protected const int mMaxScene = 3;
    protected const int mMaxDemoScene = 8;
    /// <summary>
    /// Ranges from 1 to 3 and gives how many scenes the purchase flags open; SetMissionBlockState
    /// sets it.
    /// </summary>
    protected int mMissionMaxBlock;

    public int mNewestScene;
    public int mNewestGroup;
    protected int mIsBuySecne2;
    protected int mIsBuySecne3;
    protected int mIsBuySecne4;
    protected List<int> mMaxSceneLeves;

    public MissionSystemMgr()
    {
    }

    public void SetUpConfig()
    {
        mMissionMaxBlock = 1;
        mIsBuySecne2 = 0;
        mIsBuySecne3 = 0;
        mIsBuySecne4 = 0;
        mNewestScene = 1;
        mNewestGroup = 1;
        mTotalMission = new List<MissionTray>();
        mMainMission = new List<MissionTray>();
        mTreasureMission = new List<MissionTray>();
        mTotoalDicMission = new Dictionary<int, MissionTray>();
        mMaxSceneLeves = new List<int>();
        // There is one slot per scene, so rows with mainLev 1 to 3 are tracked; rows with any
        // other level keep their tray but update no slot.
        for (int i = 0; i < mMaxScene; i++)
        {
            mMaxSceneLeves.Add(1);
        }
        ConfigTray<Config_Mission> mission = ConfigMgr.instance.mMission;
        int totalCount = mission.mDataList.Count;
        int lev;
        Config_Mission config;
        MissionTray tray;
        for (int i = 0; i < totalCount; i++)
        {
            config = mission.mDataList[i];
            tray = new MissionTray();
            tray.mConfig = config;
            tray.mMissionState = EMissionState.UnLock;
            tray.mSaveValue = 0.0f;

            lev = config.mainLev;

            // Keeps the largest mainGroup seen per scene. For example, scene 1 rows with groups 1
            // to 5 leave slot 0 at 5, which RollNextMainMission uses as the last group before
            // moving on to scene 2.
            switch (lev)
            {
                case (int)EMissionScene.SCENE_ONE:
                    if (config.mainGroup > mMaxSceneLeves[(int)EMissionScene.SCENE_ONE - 1])
                    {
                        mMaxSceneLeves[(int)EMissionScene.SCENE_ONE - 1] = config.mainGroup;
                    }
                    break;
                case (int)EMissionScene.SCENE_TWO:
                    if (config.mainGroup > mMaxSceneLeves[(int)EMissionScene.SCENE_TWO - 1])
                    {
                        mMaxSceneLeves[(int)EMissionScene.SCENE_TWO - 1] = config.mainGroup;
                    }
                    break;
                case (int)EMissionScene.SCENE_THREE:
                    if (config.mainGroup > mMaxSceneLeves[(int)EMissionScene.SCENE_THREE - 1])
                    {
                        mMaxSceneLeves[(int)EMissionScene.SCENE_THREE - 1] = config.mainGroup;
                    }
                    break;
            }

            // Dictionary.Add throws on a duplicate config id, so ids in the mission table must be
            // unique.
            mTotoalDicMission.Add(config.id, tray);
            mTotalMission.Add(tray);
            // A maintype of 0 marks a main mission; any other value makes it a treasure mission.
            if (config.maintype == 0)
            {
                mMainMission.Add(tray);
            }
            else
            {
                mTreasureMission.Add(tray);             
            }
        }
    }

    public MissionTray GetMissionByID(int _id)
    {
        MissionTray tray = null;
        if (!mTotoalDicMission.TryGetValue(_id, out tray))
        {
            Debug.LogError("没有ID：" + _id + " 的任务");
        }
        return tray;
    }

    public void LoadSaveData(GameSaveData _saveData)
    {
        mNewestScene        = _saveData.mNewestScene;
        mNewestGroup        = _saveData.mNewestGroup;
        mIsBuySecne2        = _saveData.mIsBuySecne2;
        mIsBuySecne3        = _saveData.mIsBuySecne3;
        mIsBuySecne4        = _saveData.mIsBuySecne4;

        // Scene values outside -1..3 collapse to -1, which CanGetNextLevel reads as no further
        // main mission; for example, a saved 4 or -5 both become -1.
        if (mNewestScene < -1)
        {
            mNewestScene    = -1;
        }

        if (mNewestScene > 3)
        {
            mNewestScene    = -1;
        }

        // This list must not be null; GameSaveData.LoadCheck replaces a null list with an empty
        // one. Records whose id is missing from the config are logged and skipped.
        List<MissionSaveTray> missionSave = _saveData.mCompleteTreasureMission;
        for (int i = 0; i < missionSave.Count; i++ )
        {
            MissionSaveTray temp        = missionSave[i];
            MissionTray tray            = null;
            if (!mTotoalDicMission.TryGetValue(temp.mID, out tray))
            {
                Debug.LogError("存档有值:" + temp.mID + " 但是配置中没有!");
                continue;
            }
            tray.mMissionState          = temp.mState;
            tray.mSaveValue             = temp.mValue;
        }

        // Main-mission state is computed after the saved states are applied, because it picks
        // trays that are still in UnLock. SetUpData and the treasure-condition check then run on
        // the restored states.
        SetMainMissionState();
        for (int i = 0; i < mTotalMission.Count; i++)
        {
            mTotalMission[i].SetUpData();
        }
        CheckAllMissionForUnLockMission();
    }

    //检查是否有可以解锁的宝箱任务
    public void CheckAllMissionForUnLockMission()
    {
        // Each treasure tray with a current condition advances at most once per call, because the
        // condition id is read before any advance and the three tests below match different ids.
        for (int i = 0; i < mTreasureMission.Count; i++)
        {
            MissionTray tray = mTreasureMission[i];
            if (tray.mCurrectCondition == null)
            {
                continue;
            }
            Config_Condition curdCondition = tray.mCurrectCondition;
            eConditionConfig conditionId =  (eConditionConfig)curdCondition.id;
            //完成宝箱和完成主任务
            if (conditionId == eConditionConfig.TreasureChestsComplete 
                || conditionId == eConditionConfig.MainTaskComplete 
                )
            {
                // unmisson names the mission whose state decides this condition; the condition
                // passes once that mission's state is ordered below UnLock.
                int unlockMission = tray.mConfig.unmisson;
                MissionTray targetMission = null;
                if (!mTotoalDicMission.TryGetValue(unlockMission, out targetMission))
                {
                    Debug.LogError("没有找到ID为:" + unlockMission + " 的解锁任务!");
                    continue;
                }
                if (targetMission.mMissionState < EMissionState.UnLock)
                {
                    tray.GoToNextCondition();
                }
            }
            if (conditionId == eConditionConfig.UnLockSecen2 && mIsBuySecne2 > 0)
            {
                tray.GoToNextCondition();
            }
            if (conditionId == eConditionConfig.UnLockSecen3 && mIsBuySecne3 > 0)
            {
                tray.GoToNextCondition();
            }
        }
    }

    public void OpenAreaHandler(int _area)
    {
        // Area 1 buys scene 2 and area 2 buys scene 3; any other value only reruns the checks.
        // Main state is recomputed before treasure conditions, in the same order as in
        // LoadSaveData.
        switch (_area)
        {
            case 1:
                mIsBuySecne2 = 1;
                break;
            case 2:
                mIsBuySecne3 = 1;
                break;
        }
        SetMainMissionState();
        CheckAllMissionForUnLockMission();
    }

    public void SettingMainMissionCheck()
    {
        SetMainMissionState();
    }

    /// <summary>
    /// Produces one record per configured mission, in mTotalMission order, with every state reset
    /// to UnLock and every value set to 0.
    /// </summary>
    public List<MissionSaveTray> GetEmptySaveTray()
    {
        List<MissionSaveTray> trays = new List<MissionSaveTray>();
        for (int i = 0; i < mTotalMission.Count; i++)
        {
            MissionSaveTray tray    = new MissionSaveTray();
            tray.mID                = mTotalMission[i].mConfig.id;
            tray.mState             = (int)EMissionState.UnLock;
            tray.mValue             = 0;
            trays.Add(tray);
        }
        return trays;
    }

    /// <summary>
    /// Uses the same layout as GetEmptySaveTray but copies each tray's current state and save
    /// value, so LoadSaveData can restore them by id.
    /// </summary>
    public List<MissionSaveTray> GetSaveTray()
    {
        List<MissionSaveTray> trays = new List<MissionSaveTray>();
        for (int i = 0; i < mTotalMission.Count; i++)
        {
            MissionSaveTray tray    = new MissionSaveTray();
            tray.mID                = mTotalMission[i].mConfig.id;
            tray.mState             = (int)(mTotalMission[i].mMissionState);
            tray.mValue             = mTotalMission[i].mSaveValue;
            trays.Add(tray);
        }
        return trays;
    }

    /// <summary>
    /// Returns the fraction of main missions in the level from GetTheNewestLevel whose state is no
    /// longer UnLock; for example, 10 missions with 4 past UnLock give 0.4.
    /// </summary>
    public float GetNewestLevelsRate()
    {
        int lev = GetTheNewestLevel();
        int totalCount = 0;
        int currectCount = 0;
        for(int i = 0; i < mMainMission.Count; i++)
        {
            MissionTray tray = mMainMission[i];
            if (tray.mConfig.mainLev == lev && tray.mConfig.maintype == 0)
            {
                totalCount++;
                if(tray.mMissionState != EMissionState.UnLock)
                {
                    currectCount++;
                }
            }
        }
        return (float)currectCount / totalCount;
    }

    /// <summary>
    /// Maps mNewestScene to a level the purchases allow. A scene outside 1..3 becomes 3 if scene 3
    /// is bought, otherwise 2 if scene 2 is bought, and otherwise stays as it is. Scene 2 without
    /// its purchase drops to 1, and scene 3 without its purchase drops to 2.
    /// </summary>
    public int GetTheNewestLevel()
    {
        int lev = (int)EMissionScene.SCENE_ONE;
        
        lev = mNewestScene;

        if (mNewestScene <= 0 || mNewestScene > 3)
        {
            if (mIsBuySecne2 > 0)
            {
                lev = (int)EMissionScene.SCENE_TWO;
            }
            if (mIsBuySecne3 > 0)
            {
                lev = (int)EMissionScene.SCENE_THREE;
            }
        }  
        else if (lev == (int)EMissionScene.SCENE_TWO && mIsBuySecne2 <= 0)
        {
             lev = (int)EMissionScene.SCENE_ONE;            
        }
        else if (lev == (int)EMissionScene.SCENE_THREE && mIsBuySecne3 <= 0)
        {
            lev = (int)EMissionScene.SCENE_TWO;
        }

        return lev;
    }

    public void JumpToSceneGroupTest(int _Scene, int _group)
    {
        mNewestScene = _Scene;
        mNewestGroup = _group;
        SetMainMissionState();
    }

    #region 设置主线任务状态
    /// <summary>
    /// Rebuilds mUnCompleteMission for the current position. The block must be refreshed before
    /// CanGetNextLevel, which reads it; when that check fails, the list stays empty and the
    /// position is left unchanged.
    /// </summary>
    protected void SetMainMissionState()
    {        
        mUnCompleteMission.Clear();
        SetMissionBlockState();
        if (!CanGetNextLevel())
        {
            return;
        }
        List<MissionTray> tryUncp = GetMainMissionByGroup(mNewestScene, mNewestGroup);
        for (int i = 0; i < tryUncp.Count; i++)
        {
            if(tryUncp[i].mMissionState == EMissionState.UnLock)
            {
                mUnCompleteMission.Add(tryUncp[i]);
            }
        }
        //如果当前主线任务是全完成的 则根据时间和地点跳到下个关卡，如果有和场景时间无关的 就激活
        RollNextMainMission();
    }

    //滚动下一个任务
    public void RollNextMainMission()
    {
        // Advances by a single group per call. If the next group is also fully complete, the list
        // stays empty and the position waits there until the next call.
        if (mUnCompleteMission.Count > 0)
        {
            return;
        }
        mNewestGroup++;
        // Past the scene's last group, the position moves to group 1 of the next scene; for
        // example, scene 1 with last group 5 goes from group 5 to scene 2 group 1. Moving past
        // scene 3 sets scene -1.
        int id = mMaxSceneLeves[mNewestScene - 1];
        if (mNewestGroup > id)
        {
            mNewestScene ++;
            mNewestGroup = 1;
            if (mNewestScene > 3)
            {
                mNewestScene = -1;
                mNewestGroup = 1;
            }
        }
        if (!CanGetNextLevel())
        {
            return;
        }
        List<MissionTray> tryUncp = GetMainMissionByGroup(mNewestScene, mNewestGroup);
        for (int i = 0; i < tryUncp.Count; i++)
        {
            if (tryUncp[i].mMissionState == EMissionState.UnLock)
            {
                mUnCompleteMission.Add(tryUncp[i]);
            }
        }
    }

    //重新刷新当前任务区块(当前解锁区块)
    protected void SetMissionBlockState()
    {
        // Scene 3's flag counts only when scene 2 is bought: flags 0/1 give block 1, 1/0 give
        // block 2, and 1/1 give block 3.
        mMissionMaxBlock = 1;
        if (mIsBuySecne2 > 0 )
        {
            mMissionMaxBlock = 2;
            if (mIsBuySecne3 > 0)
            {
                mMissionMaxBlock = 3;
            }
        }
    }

    //检查是否能达到下个关卡的时间和地点
    protected bool CanGetNextLevel()
    {
        // A negative scene, set after the last scene or by a clamped save, means no main mission
        // remains.
        if (mNewestScene < 0)
        {
            return false;
        }
        // With only the first block open, progress stops at scene 1 group 8; for example, scene 1
        // group 9 or any scene 2 position returns false.
        if (mMissionMaxBlock == 1)
        {
            if (mNewestScene > (int)EMissionScene.SCENE_ONE)
            {
                return false;
            }
            if (mNewestGroup > mMaxDemoScene)
            {
                return false;
            }
        }
        else if (mMissionMaxBlock == 2)
        {
            if (mNewestScene > (int)EMissionScene.SCENE_TWO)
            {
                return false;
            }
        }
        else if (mMissionMaxBlock == 3)
        {
            if (mNewestScene > (int)EMissionScene.SCENE_THREE)
            {
                return false;
            }
        }
        return true;
    }

    protected List<MissionTray> GetMainMissionByGroup(int _level, int _group)
    {
        List<MissionTray> trays = new List<MissionTray>();
        for (int i = 0; i < mMainMission.Count; i++)
        {
            MissionTray tray = mMainMission[i] as MissionTray;
            if (tray.mConfig.mainLev == _level 
                && tray.mConfig.mainGroup == _group)
            {
                trays.Add(tray);
            }
        }
        return trays;
    }

    #endregion
}
