/*
 * Tracks one mission's progress against its config. mMissionState is either a step index into
 * mConfig.unlock or a negative completion code, and mCurrectCondition caches the Config_Condition
 * for the current step. SetUpData resolves that condition once the state is loaded,
 * GoToNextCondition advances it, and GetMissionReward consumes a finished state. Maintype 0
 * missions finish at -1 after a single step. Other maintypes walk every unlock entry and end at
 * -2; claiming the reward then moves them to -1. GetName and GetCurrentExplain build localized
 * text from the config, the skill manager and the cached condition.
 */
using UnityEngine;

public class MissionTray 
{
	/// <summary>
	/// Must be assigned before use; most methods dereference it without a null check.
	/// </summary>
	public Config_Mission mConfig;
	/// <summary>
	/// A value of 0 or more is the current index into mConfig.unlock. -1 means finished (maintype
	/// 0) or reward already taken. -2 means a non-zero-maintype mission is finished and its reward
	/// is pending.
	/// </summary>
	public int mMissionState;
	/// <summary>
	/// Shown as progress, in the form "saved/target", when the current condition accumulates.
	/// </summary>
	public double mSaveValue;
	public Config_Condition mCurrectCondition;
	
	public MissionTray()
	{
	}
	
	/// <summary>
	/// Negative states resolve nothing, so a finished mission keeps a null condition and
	/// GetCurrentExplain returns "-" for it.
	/// </summary>
	public void SetUpData()
	{
		//添加时，自动设置为0，所以开始的时候，一定是0.
		mCurrectCondition = null;
		
		if(mMissionState < 0)
		{
			return;
		}
		
		// Maintype 0 always reads the first unlock entry, whatever the state is.
		if(mConfig.maintype == 0)
		{
			int conID = mConfig.unlock[0];
			Config_Condition tempCondi = ConfigMgr.instance.GetConfig<Config_Condition>(eConfigType.Condition,conID);
			// When the lookup fails the condition stays null, and GetCurrentExplain then returns
			// "N".
			if(tempCondi == null)
			{
				Debug.LogError("没有ID为:" + conID + " 的条件.");
				return;
			}
			
			mCurrectCondition = tempCondi;
		}
		else 
		{
			// Only the upper bound needs checking because negative states returned earlier. For
			// example, unlock length 3 with a saved state of 5 restarts at index 0.
			if(mMissionState > mConfig.unlock.Length -1)
			{
				Debug.LogError("宝箱任务状态出现错误: ID:" + mConfig.id + " 状态:" + mMissionState);
				mMissionState = 0;	//从状态0开始
			}
		
			int conID = mConfig.unlock[mMissionState];
			Config_Condition tempCondi = ConfigMgr.instance.GetConfig<Config_Condition>(eConfigType.Condition,conID);
			if(tempCondi == null)
			{
				Debug.LogError("没有ID为:" + conID + " 的条件.");
				return;
			}
			
			mCurrectCondition = tempCondi;
		}
		
	}
	
	/// <summary>
	/// Chooses the text by maintype. Any maintype other than 0 or 1 falls through and returns "N".
	/// </summary>
	public string GetName()
	{
		string outStr = "N";
		
		MHGlobalData gData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		
		
		if(mConfig.maintype == 0)
		{
			//普通任务
			outStr = mConfig.name;
			if(gData.mLanguage == eLanguageStr.Chinese)
			{
				outStr = mConfig.name_ch;
			}
			else
			{
				outStr = mConfig.name;
			}
		}
		else if(mConfig.maintype == 1)
		{
			// A positive reward is treated as a skill id and resolved through the skill manager.
			if(mConfig.reward > 0 )
			{
				//从技能中去获取技能名
				SkillSingleTray tSkillTray =  gData.mSkillSystemMgr.GetSkillSingleTray(mConfig.reward);
				
				if(gData.mLanguage == eLanguageStr.Chinese)
				{
					outStr = tSkillTray.mConfig.skill_name_ch;
				}
				else
				{
					outStr = tSkillTray.mConfig.skill_name;
				}

			}
			else 
			{
				
				//或取最后一个解锁的条件，标记为最后条件奖励
				int conID = mConfig.unlock[mConfig.unlock.Length - 1];
				// Otherwise the result is the last unlock condition's name followed by the mission
				// name; for example, "A" and "B" give "AB".
				Config_Condition tempCondi = ConfigMgr.instance.GetConfig<Config_Condition>(eConfigType.Condition,conID);
				if(gData.mLanguage == eLanguageStr.Chinese)
				{
					outStr = tempCondi.name_Ch + mConfig.name_ch;
				}
				else
				{
					outStr = tempCondi.name + mConfig.name;
				}
			}
		}

		return outStr;	
	}
	
	/// <summary>
	/// Wraps the text in a leading and a trailing markup code chosen by _State. Only 0 and 1 are
	/// handled; any other value returns an empty string and drops the text.
	/// </summary>
	protected string PackStringColor(string _orgStr,int _State)
	{
		string outStr = string.Empty;
		
		switch(_State)
		{
		case 0:
			outStr = "^cf00f" + _orgStr + "^cffff";
			break;
		case 1:
			outStr = "^cef0f" + _orgStr + "^cffff";
			break;
		}
		return outStr;
	}
	/// <summary>
	/// Returns "-" for a finished mission and "N" when no condition is cached. Otherwise it returns
	/// the condition's localized explanation with "%1" replaced by the progress text and "%l" by
	/// the unlock target's name.
	/// </summary>
	public string GetCurrentExplain(int _ColorState = 0)
	{
		if(mMissionState < 0)
		{
			//如果是-1且到ui取得数据，则返回横线
			return "-";
		}
		string outStr = "N";
		MHGlobalData gData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		
		if(mCurrectCondition != null)
		{
			//获取显示文本
			string currExpain = string.Empty;
			if(gData.mLanguage == eLanguageStr.Chinese)
			{
				currExpain = mCurrectCondition.explain_Ch;
			}
			else
			{
				currExpain = mCurrectCondition.explain_En;
			}
			
			// unName starts as the raw unmisson number. It stays that way, uncolored, unless the
			// branch below finds the referenced mission.
			int unToken = mConfig.unmisson ;
			string unName = unToken.ToString();
			
			
             string numStr = string.Empty;
             // An accumulating condition shows progress, e.g. mSaveValue 3 and value1 10 give
             // "3/10". Other conditions show just "10".
             if(mCurrectCondition.is_addup > 0)
             {
             	numStr = mSaveValue + "/" + mConfig.value1.ToString();
             }
             else
             {
             	numStr = mConfig.value1.ToString();
             }
             
			numStr = PackStringColor(numStr,_ColorState);
			//是否为解锁任务
			if((mCurrectCondition.id == 2000001) || (mCurrectCondition.id == 2000002) )
			{
				
				//判断任务是否存在
				if(unToken > 0)
				{
					// Only these two condition ids swap in a mission or skill name for "%l".
					MissionTray missionTray = gData.mMissionSystemMgr.GetMissionByID(unToken);
					if(missionTray != null)
					{
						//判断需要解锁的是技能还是任务
						if(missionTray.mConfig.reward > 0)
						{
							// When the referenced mission rewards a skill, the whole explanation
							// becomes GetSkilllater's template. That template has only "%l", so no
							// progress number is shown.
							currExpain = GetSkilllater();
							//从技能中获取名字
							SkillSingleTray tSkillTray =  gData.mSkillSystemMgr.GetSkillSingleTray(missionTray.mConfig.reward);
							
							if(gData.mLanguage == eLanguageStr.Chinese)
							{
								unName = tSkillTray.mConfig.skill_name_ch;
							}
							else
							{
								unName = tSkillTray.mConfig.skill_name;
							}
						}
						else
						{	
							if(gData.mLanguage == eLanguageStr.Chinese)
							{
								unName = missionTray.mConfig.name_ch;
							}
							else
							{
								unName = missionTray.mConfig.name;
							}
						}
						
						unName = PackStringColor(unName,_ColorState);
					}
				}
				else
				{
					Debug.LogError("表项出错，没有对应的解锁任务ID");
				}
				
			}
			
			// Both replacements run on every path that reaches here. A template without the
			// placeholders comes back unchanged.
			currExpain = currExpain.Replace("%1",numStr);
			currExpain = currExpain.Replace("%l",unName);
			
			outStr = currExpain;
			
		}
		
		return outStr;
	}
	
	//获取技能后的显示文本
	public string GetSkilllater()
	{
		// A localized template that keeps "%l" for GetCurrentExplain to fill in.
		string outStr = "Buy the Skill %l";
		
		MHGlobalData gData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
		
		
		if(gData.mLanguage == eLanguageStr.Chinese)
		{
			outStr = "请购买技能 %l";
		}
		
		return outStr;
	}
	
	//作弊的代码，暂时写这里
	public bool TestForceCompelete()
	{
		// Marks the mission finished without clearing mCurrectCondition, and always reports
		// success.
		mMissionState = -1;
		return true;
	}
	
	/// <summary>
	/// For maintype 0, returns true on every call while the state is -1, because the state is not
	/// changed. Other maintypes return true only once, moving -2 to -1.
	/// </summary>
	public bool GetMissionReward()
	{
		if(mConfig.maintype == 0)
		{
			//普通任务
			if(mMissionState == -1)
			{
				return true;
			}
		}
		else
		{
			//宝箱任务
			if(mMissionState == -2)
			{
				//是完成状态，则需要改变状态，防止任务列表中未清除，保存时，需要重新赋值
				mMissionState = -1;
				return true;
			}
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Negative states are ignored. The increment matters only for non-zero maintypes, because
	/// maintype 0 is overwritten with -1 straight after.
	/// </summary>
	public void GoToNextCondition()
	{
		//只为状态是0的任务，就行就行，作弊任务，技能购买才会进行检测
		if(mMissionState < 0)
		{
			return ;
		}
		mCurrectCondition = null;
		// The condition is cleared first, so every early exit below leaves it null.
		mMissionState ++;
		if(mConfig.maintype == 0)
		{
			//普通任务完成的状态是 -1
			mMissionState = -1;
		}
		else
		{
			//宝箱任务 完成的状态是 -2
			if(mMissionState > mConfig.unlock.Length -1)
			{
				// Example: unlock length 3 and state 2 increment to 3, which is past index 2, so
				// the state becomes -2.
				mMissionState = -2;
				
				return ;
			}
		
			int conID = mConfig.unlock[mMissionState];
			Config_Condition tempCondi = ConfigMgr.instance.GetConfig<Config_Condition>(eConfigType.Condition,conID);
			if(tempCondi == null)
			{
				// The state has already advanced here, but the condition stays null.
				Debug.LogError("没有ID为:" + conID + " 的条件.");
				return;
			}
			
			mCurrectCondition = tempCondi;
		}
	}
	
}
