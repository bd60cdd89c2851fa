/*
 * Holds the persisted player state: guide and badge counters, statistics, scene progress, purchase
 * flags and per-mission save records. DestoryToReset builds a fresh default, and LoadCheck
 * replaces null lists or statistics left by loading with empty ones, so readers such as
 * MissionSystemMgr.LoadSaveData can iterate them directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSaveData {
    public int mGuide;
    public int mSunBadge;
    public GameStatisticsData mStatistics;

    //场景
    public int mNewestScene;
    public int mNewestGroup;
    public int mIsBuySecne2;
    public int mIsBuySecne3;
    public int mIsBuySecne4;

    public List<MissionSaveTray> mCompleteTreasureMission;
    public List<int> mSkills;

    public GameSaveData()
    {
    }

    public void DestoryToReset()
    {
        mGuide = 0;
        mSunBadge = 0;
        // Progress starts at scene 1, group 1, and purchase flags of 0 mean not bought.
        mNewestScene = 1;
        mNewestGroup = 1;
        mIsBuySecne2 = 0;
        mIsBuySecne3 = 0;
        mIsBuySecne4 = 0;
        mCompleteTreasureMission = new List<MissionSaveTray>();
        mSkills = new List<int>();
        mStatistics = new GameStatisticsData();
    }

    public void LoadCheck()
    {
        if (mCompleteTreasureMission == null)
        {
            mCompleteTreasureMission = new List<MissionSaveTray>();
        }
        if (mSkills == null)
        {
            mSkills = new List<int>();
        }
        if (mStatistics == null)
        {
            mStatistics = new GameStatisticsData();
        }
    }
}

public class MissionSaveTray
{
    //任务ID
    public int mID;
    //任务状态
    public int mState;
    public double mValue;

    public MissionSaveTray()
    {

    }
}
