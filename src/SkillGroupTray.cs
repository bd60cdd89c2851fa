/*
 * Collects skills that share one id/10 value. After SetUp the list is sorted by config id, so list
 * index plus one gives the level, and lookups scan the owned flags.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillGroupTray  
{
	public eSkillConfig mSkillenum;
	public eSkillType mSkillType;
	
	public List<SkillSingleTray> mSkillList = new List<SkillSingleTray>();
	
	//设置真正的类型
	public void SetUp()
	{
		// Needs at least one skill, because the type is taken from entry 0. Call it only after
		// mSkillList is filled.
		mSkillType = (eSkillType)mSkillList[0].mConfig.type;
		
		SortByID();
	}
	
	
	//获取某个技能的等级
	public int GetSkillSingleLevel(int _id)
	{
		// Relies on the sort done in SetUp. For example, ids 11, 12 and 13 make id 12 level 2; an
		// unknown id gives 0.
		for(int i = 0 ; i< mSkillList.Count; i++)
		{
			if(mSkillList[i].mConfig.id == _id)
			{
				return i +1;	//等级 = 索引+ 1
			}
		}
		
		return 0; //没有找到该技能，返回0
	}
	
	//获取组中当前最高的技能
	public SkillSingleTray GetTheHighSkill()
	{
		// Scanning from the end returns the owned skill with the highest id.
		for(int i = mSkillList.Count -1 ; i >=0 ; i--)
		{
			if(mSkillList[i].mIsOwn > 0)
			{
				return mSkillList[i];
			}
		}
		
		//没有找到，返回null
		return null;
	}
	//获取组中最低的未拥有技能
	public SkillSingleTray GetTheNotOwnSkill()
	{
		for(int i = 0 ; i< mSkillList.Count; i++)
		{
			if(mSkillList[i].mIsOwn <=0 )
			{
				return mSkillList[i];
			}
		}
		
		//没有找到，返回null
		return null;
	}
	
	//获得随机的技能
	public SkillSingleTray GetRandomUseSkill()
	{
		List<SkillSingleTray> tempList = new List<SkillSingleTray>();
		
		for(int i = 0 ; i< mSkillList.Count; i++)
		{
			if(mSkillList[i].mIsOwn > 0)
			{
				tempList.Add(mSkillList[i]);
			}
		}
		
		if(tempList.Count <=0 )
		{
			return null;
		}
		
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
		// The method returns null when nothing is owned.
		int index = Random.Range(0,tempList.Count);
		
		return tempList[index];
	}
	
	protected void SortByID()
	{
		// Lists with fewer than two entries are already in order.
		if(mSkillList.Count < 2)
		{
			return;
		}
		//按ID进行排序
		mSkillList.Sort(new System.Comparison<SkillSingleTray>(SortByID));	
	}
	
	protected int SortByID(SkillSingleTray _trayA , SkillSingleTray _trayB )
	{
		
		if(_trayA.mConfig.id > _trayB.mConfig.id)
		{
			return 1;
		}
		
		return -1;
	}
}
