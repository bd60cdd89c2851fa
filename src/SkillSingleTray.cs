/*
 * Holds one skill's config and an owned flag, where a value above 0 means owned. The group is id /
 * 10; for example, id 123 maps to 12.
 */
using UnityEngine;

public class SkillSingleTray 
{
	public Config_Skill mConfig = null;
	public int mIsOwn = 0;
	
	public SkillSingleTray()
	{
	
	}
	
	public eSkillConfig GetGroupType()
	{
		int config = mConfig.id / 10 ;
		
		return  (eSkillConfig)config;
	}
}
