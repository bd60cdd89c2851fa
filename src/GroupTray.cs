/*
 * Wraps a group root. Init activates the root, copies its difficulty (also as an int) and builds a
 * GenerateTray for each direct child with a GenerateStamp, logging and skipping other children.
 * Destory releases each tray's references and empties the list without destroying objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupTray  
{
		public GroupRootStamp mGroupRootStamp;
		public eGroupDifficulty mGroupDifficulty;
		public int mDifficultyValue;
		
		public List<GenerateTray> mGenerateList;
		public GenerateTray mActiveGenerate;
		public GroupTray()
		{
				
		}
		
		public void Init(GroupRootStamp _root)
		{
				mGenerateList = new List<GenerateTray>();
				mGroupRootStamp = _root;
				mGroupRootStamp.gameObject.SetActive(true);
				mGroupDifficulty = mGroupRootStamp.mDifficulty;
				mDifficultyValue = (int)mGroupDifficulty;

				// Only direct children are checked, not deeper descendants.
				for (int i = 0; i < mGroupRootStamp.transform.childCount;i++ )
				{
						GameObject tarObj = mGroupRootStamp.transform.GetChild(i).gameObject;
						GenerateStamp generate = tarObj.GetComponent<GenerateStamp>();
					    if(generate != null)
					    {
							GenerateTray tray = new GenerateTray();
							tray.Init(generate);
							mGenerateList.Add(tray);
					     }else{
					        Debug.LogError("出现无效组数据Generate:"+tarObj.name); 
					    }
				}
		}

		public void Destory()
		{
				for (int i = 0; i < mGenerateList.Count;i++ )
				{
						mGenerateList[i].Destory();
				}
				mGenerateList.Clear();
		}
}
