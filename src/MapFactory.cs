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
		int levelAmount = CountDatabase.Get_Level_LevelAmount(_CreateData.mNewestLevel, _CreateData.mBaseDiffiult, _CreateData.mNowLoop);
		int levelsPerScene = levelAmount / _CreateData.mNewestLevel;
		int remainder = levelAmount % _CreateData.mNewestLevel;
		int maxSpecialLevel = 0;
		bool hasBossScene = false;
		int guideNumber = 0;
		for (int missionIndex = 0; missionIndex < _CreateData.mMissionList.Count; missionIndex++)
		{
			MissionMapTray missionMapTray = _CreateData.mMissionList[missionIndex];
			bool needsMoreSpecial = missionMapTray.mNeedSpecialLevel > maxSpecialLevel;
			if (needsMoreSpecial)
			{
				maxSpecialLevel = missionMapTray.mNeedSpecialLevel;
			}
			bool mBossScene = missionMapTray.mBossScene;
			if (mBossScene)
			{
				hasBossScene = true;
			}
			bool hasGuide = missionMapTray.mGuideNumber > 0;
			if (hasGuide)
			{
				guideNumber = missionMapTray.mGuideNumber;
			}
		}
		List<LevelLogicData> list = new List<LevelLogicData>();
		int createdCount = 0;
		for (int sceneIndex = _CreateData.mNewestLevel; sceneIndex > 0; sceneIndex--)
		{
			int sectionCount = levelsPerScene;
			bool hasRemainder = remainder > 0;
			if (hasRemainder)
			{
				sectionCount++;
				remainder--;
			}
			bool forceSpecial = false;
			bool hasSpecialRequirement = maxSpecialLevel > 0;
			if (hasSpecialRequirement)
			{
				forceSpecial = true;
			}
			bool guideActive = guideNumber > 0;
			if (guideActive)
			{
				sectionCount = 1;
			}
			int specialQuota = 1;
			for (int i = 0; i < sectionCount; i++)
			{
				LevelLogicData levelLogicData = new LevelLogicData();
				bool setGuide = guideNumber > 0;
				if (setGuide)
				{
					levelLogicData.mGuideNumber = guideNumber;
				}
				levelLogicData.mSceneIndex = sceneIndex;
				bool isFirst = createdCount == 0;
				if (isFirst)
				{
					levelLogicData.mLevelSectionType = eLevelSectionType.FreeMode;
				}
				else
				{
					int roll = UnityEngine.Random.Range(0, 100);
					float specialChance = 20f + _CreateData.mTotalDiffiult / 10f * 30f;
					bool useForcedSpecial = forceSpecial;
					if (useForcedSpecial)
					{
						maxSpecialLevel--;
						forceSpecial = maxSpecialLevel > 0;
						specialQuota--;
						levelLogicData.mLevelSectionType = eLevelSectionType.SpecialMode;
					}
					else
					{
						bool rollSpecial = (float)roll <= specialChance && specialQuota > 0;
						if (rollSpecial)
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
		bool placeBossAtNewest = hasBossScene;
		if (placeBossAtNewest)
		{
			bossLevel.mSceneIndex = _CreateData.mNewestLevel;
		}
		else
		{
			int bossSceneIndex = UnityEngine.Random.Range(0, _CreateData.mNewestLevel + _CreateData.mNewestLevel);
			bossSceneIndex++;
			bool exceedsNewest = bossSceneIndex > _CreateData.mNewestLevel;
			if (exceedsNewest)
			{
				bossSceneIndex = _CreateData.mNewestLevel;
			}
			bossLevel.mSceneIndex = bossSceneIndex;
		}
		bossLevel.mLevelSectionType = eLevelSectionType.BossMode;
		bool addBoss = guideNumber <= 0;
		if (addBoss)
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
			bool isLast = j == list.Count - 1;
			if (isLast)
			{
				level.mIsLoopEndLevel = true;
			}
		}
		_CreateData.mResultList = list;
	}
}
