/*
 * Builds the level list for one loop and stores it in the creator data's mResultList. The loop's
 * level count comes from CountDatabase and is split across scenes, which are visited from the
 * newest scene down to scene 1. Missions set the forced special levels, whether the boss sits on
 * the newest scene, and a guide number. A guide number limits each scene to one level and drops
 * the boss level. All levels then get a 1-based index, the loop and the difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapFactory
{
	public MapFactory()
	{
	}

	public static void GenerateCompeleteLoopLevelData(MapCreaterData _CreateData)
	{
		// Example: 7 levels over 3 scenes gives 2 each with remainder 1, so scene 3 (visited
		// first) gets 3.
		int levelAmount = CountDatabase.Get_Level_LevelAmount(_CreateData.mNewestLevel, _CreateData.mBaseDiffiult, _CreateData.mNowLoop);
		int levelsPerScene = levelAmount / _CreateData.mNewestLevel;
		int remainder = levelAmount % _CreateData.mNewestLevel;
		int maxSpecialLevel = 0;
		bool hasBossScene = false;
		int guideNumber = 0;
		for (int missionIndex = 0; missionIndex < _CreateData.mMissionList.Count; missionIndex++)
		{
			MissionMapTray missionMapTray = _CreateData.mMissionList[missionIndex];
			if (missionMapTray.mNeedSpecialLevel > maxSpecialLevel)
			{
				maxSpecialLevel = missionMapTray.mNeedSpecialLevel;
			}
			if (missionMapTray.mBossScene)
			{
				hasBossScene = true;
			}
			// A later mission with a positive guide number overrides an earlier one.
			if (missionMapTray.mGuideNumber > 0)
			{
				guideNumber = missionMapTray.mGuideNumber;
			}
		}
		List<LevelLogicData> list = new List<LevelLogicData>();
		int createdCount = 0;
		for (int sceneIndex = _CreateData.mNewestLevel; sceneIndex > 0; sceneIndex--)
		{
			int sectionCount = levelsPerScene;
			if (remainder > 0)
			{
				sectionCount++;
				remainder--;
			}
			if (guideNumber > 0)
			{
				sectionCount = 1;
			}
			// Forced specials can push this below zero, which blocks random specials in this
			// scene; random picks allow at most one per scene.
			int specialQuota = 1;
			for (int i = 0; i < sectionCount; i++)
			{
				LevelLogicData levelLogicData = new LevelLogicData();
				if (guideNumber > 0)
				{
					levelLogicData.mGuideNumber = guideNumber;
				}
				levelLogicData.mSceneIndex = sceneIndex;
				// The first level of the loop is always FreeMode.
				if (createdCount == 0)
				{
					levelLogicData.mLevelSectionType = eLevelSectionType.FreeMode;
				}
				else
				{
					int roll = UnityEngine.Random.Range(0, 100);
					// Difficulty 10 gives 20 + 30 = 50, so rolls 0 to 50 (51 of 100) pick special.
					float specialChance = 20f + _CreateData.mTotalDiffiult / 10f * 30f;
					if (maxSpecialLevel > 0)
					{
						maxSpecialLevel--;
						specialQuota--;
						levelLogicData.mLevelSectionType = eLevelSectionType.SpecialMode;
					}
					else
					{
						if (roll <= specialChance && specialQuota > 0)
						{
							specialQuota--;
							levelLogicData.mLevelSectionType = eLevelSectionType.SpecialMode;
						}
						else
						{
							levelLogicData.mLevelSectionType = eLevelSectionType.FreeMode;
						}
					}
				}
				list.Add(levelLogicData);
				createdCount++;
			}
		}
		LevelLogicData bossLevel = new LevelLogicData();
		if (hasBossScene)
		{
			bossLevel.mSceneIndex = _CreateData.mNewestLevel;
		}
		else
		{
			// Range gives 0 to 2n-1, so after +1 and clamping, scene n is picked at least half the
			// time; for n = 3, values 3 to 6 all become 3.
			int bossSceneIndex = UnityEngine.Random.Range(0, _CreateData.mNewestLevel + _CreateData.mNewestLevel);
			bossSceneIndex++;
			if (bossSceneIndex > _CreateData.mNewestLevel)
			{
				bossSceneIndex = _CreateData.mNewestLevel;
			}
			bossLevel.mSceneIndex = bossSceneIndex;
		}
		bossLevel.mLevelSectionType = eLevelSectionType.BossMode;
		if (guideNumber <= 0)
		{
			list.Add(bossLevel);
		}
		int levelIndex = 0;
		for (int j = 0; j < list.Count; j++)
		{
			LevelLogicData level = list[j];
			levelIndex++;
			level.mIndex = levelIndex;
			level.mLoop = _CreateData.mNowLoop;
			level.mDifficulty = _CreateData.mTotalDiffiult;
			// The boss level is last when it was added, so it carries the loop-end flag.
			if (j == list.Count - 1)
			{
				level.mIsLoopEndLevel = true;
			}
		}
		_CreateData.mResultList = list;
	}
}
