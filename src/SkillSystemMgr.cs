/*
 * Builds a tray for every skill, and for each group, from the skill config table, then tracks
 * ownership for saving and loading. SetUpConfig must run first: it creates the dictionaries the
 * lookups use and resets every skill to not owned. After it, LoadSaveData marks saved ids as owned
 * or GetDefultSkill marks the default ones, and GetSaveSkill turns the owned flags back into an id
 * list. Groups hold the same SkillSingleTray objects as the flat list, so an ownership change
 * shows in both.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillSystemMgr  
{
	protected List<SkillSingleTray> mSkillTotalList;
	protected Dictionary<int,SkillSingleTray> mTotoalDicSkill;
	
	protected List<SkillGroupTray> mSkillGroupList ;
	protected Dictionary<int,SkillGroupTray> mTotoalDicSkillGroup;
	
	public SkillSystemMgr()	
	{
	}
	
	public List<SkillGroupTray> SkillGroupList
	{
		get
        {
        	return mSkillGroupList;
        }
	}
	
	/// <summary>
	/// Returns null for an unknown id, because TryGetValue leaves the out value at its default.
	/// </summary>
	public SkillSingleTray GetSkillSingleTray(int _skill)
	{
		SkillSingleTray result = null;
		
		if(mTotoalDicSkill.TryGetValue(_skill,out result))
		{
			return result;
		}
		
		return result;
	}
	
	public SkillGroupTray GetSkillGroupTray(eSkillConfig _skill)
	{
		SkillGroupTray result = null;
		if(mTotoalDicSkillGroup.TryGetValue((int)_skill,out result))
		{
			return result;
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Marks the skill owned. An unknown id logs an error and returns null.
	/// </summary>
	public SkillSingleTray GainOneSkill(int _index)
	{
		SkillSingleTray tray = null;
		
		
		if(!mTotoalDicSkill.TryGetValue(_index,out tray))
		{
			Debug.LogError("没有找到ID:" + _index + " 的技能，无法获取");
			return null;
		}
		
		tray.mIsOwn = 1;
		
		return tray;
	}
	
	
	/// <summary>
	/// 获取技能的配置项 第一步
	/// </summary>
	public void SetUpConfig()
	{
		// Recreating everything here wipes all ownership, so loading a save has to come after this
		// call.
		mSkillTotalList = new List<SkillSingleTray>();
		mTotoalDicSkill = new Dictionary<int, SkillSingleTray>();
		
		mSkillGroupList = new List<SkillGroupTray>();
		mTotoalDicSkillGroup = new Dictionary<int, SkillGroupTray>();
		
		ConfigTray<Config_Skill> skillTray = ConfigMgr.instance.mSkill;
		
		int mDataList = skillTray.mDataList.Count;
		
		///建立所有技能
		for(int i = 0 ;i < mDataList ; i++)
		{
			Config_Skill config = skillTray.mDataList[i];
			
			SkillSingleTray singleTray = new SkillSingleTray();
			
			singleTray.mConfig = config;
			
			//设置默认拥有的技能为0，不拥有
			singleTray.mIsOwn = 0;
			
			mSkillTotalList.Add(singleTray);
			// Dictionary.Add throws on a repeated id, so skill ids in the config must be unique.
			mTotoalDicSkill.Add(singleTray.mConfig.id,singleTray);
			
			//从字典中获取组
			int groupEnum = singleTray.mConfig.id/10;
			// Only an id/10 of 0 is rejected. Such skills stay in the flat list and the id lookup
			// but join no group.
			eSkillConfig enumTemp = (eSkillConfig)groupEnum;
			//判断枚举值是否是一个合法值.
			if((int)enumTemp == 0)
			{
				Debug.LogError("ID:" + singleTray.mConfig.id + " 技能找不到枚举中的对应值");
				continue;
			}
			
			
			SkillGroupTray groupTray = null;
			
			if(!mTotoalDicSkillGroup.TryGetValue(groupEnum,out groupTray))
			{
				groupTray = new SkillGroupTray();
				groupTray.mSkillenum = enumTemp;
				
				mTotoalDicSkillGroup.Add(groupEnum,groupTray);
				mSkillGroupList.Add(groupTray);
			}
			
			groupTray.mSkillList.Add(singleTray);
		}
		
		
		//组设置了真正的类型
		for(int i = 0 ; i < mSkillGroupList.Count ; i++)
		{
			// Runs after every skill has been added, so each group's type and sort see its full
			// list. Every group created above has at least one skill, as SetUp requires.
			mSkillGroupList[i].SetUp();
		}
	}
	
	
	/// <summary>
	/// 根据读取的数据设置技能
	/// </summary>
	public void LoadSaveData(GameSaveData _saveData)
	{
		// Requires SetUpConfig first. It only sets skills to owned and never clears a flag.
		List<int> tSkills = _saveData.mSkills;
		
		//载入技能 进行解冻
		for(int i = 0 ; i< tSkills.Count ; i++)
		{
			SkillSingleTray skillTry = null;
			
			if(mTotoalDicSkill.TryGetValue(tSkills[i],out skillTry) )
			{
				skillTry.mIsOwn = 1;
			}
			else
			{
				Debug.LogError("ID:" + tSkills[i] +" 技能找不到配置项");
			}
		}
	}
	
	//返回保存的值
	public List<int> GetSaveSkill()
	{
		// Ids come out in config-table order.
		List<int> DataList = new List<int>();
		
		//存储技能
		for(int i = 0;i < mSkillTotalList.Count;i++)
		{
			SkillSingleTray mMissionTray = mSkillTotalList[i];
			if(mMissionTray.mIsOwn > 0)
			{
				DataList.Add(mMissionTray.mConfig.id);
			}
		}
		
		return DataList;
	}
	
	//找到游戏的默认技能
	public List<int> GetDefultSkill()
	{
		// Besides listing the default skills, this also marks them as owned.
		List<int> dataList = new List<int>();
		
		//存储技能
		for(int i = 0;i < mSkillTotalList.Count;i++)
		{
			SkillSingleTray mMissionTray = mSkillTotalList[i];
			
			//默认是拥有的技能，默认全部激活
			if(mMissionTray.mConfig.defown >0)
			{
				//激活
				mMissionTray.mIsOwn = 1;
				dataList.Add(mMissionTray.mConfig.id);
			}
		}
		
		return dataList;
	}
	
}
