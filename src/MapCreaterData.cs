/*
 * Container for map creation input and output: difficulty values, newest level, loop, mission
 * requirements and the resulting level list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图创建器
/// </summary>
public class MapCreaterData
{

	public int mBaseDiffiult;
	public int mTotalDiffiult;
	
	public int mNewestLevel;
	
	public int mNowLoop;
	
	public List<MissionMapTray> mMissionList;
	public List<LevelLogicData> mResultList;

	public MapCreaterData()
	{
	
	}
}
