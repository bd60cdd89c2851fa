/*
 * Declares an empty manager class with only a constructor.
 */
using UnityEngine;

public class LevelResMgr  
{
		public LevelResMgr()
		{
				
		}
		
		
}
