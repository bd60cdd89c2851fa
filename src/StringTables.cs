/*
 * Returns a fixed prompt for an eStringType in the language stored in MHGlobalData. Languages
 * other than Chinese and English, and enum values with no case, give an empty string.
 */
using UnityEngine;



/// <summary>
/// Each value needs a case in both language switches of GetString, or it returns an empty string.
/// </summary>
public enum eStringType
{
	Difficult,
	FirstBuySkill,
	BuyMaxItem,
}
public class StringTables 
{
	public StringTables()
	{
	}
	
	public static string GetString(eStringType _stringType)
	{
		MHGlobalData gData = ToolInterface.GetGlobleMoudleHandler<MHGlobalData>();
	
		string outString = string.Empty;
		
		if(gData.mLanguage == eLanguageStr.Chinese)
		{
			switch(_stringType)
			{
				case eStringType.Difficult:
					outString = "难度已经上升到最大值";
					break;
				case eStringType.FirstBuySkill:
					outString = "确定购买这个技能吗？";
					break;
				case eStringType.BuyMaxItem:
					outString = "确定购买1个最大技能空位吗？";
					break;
			}
			
		}
		else if(gData.mLanguage == eLanguageStr.English)
		{
			switch(_stringType)
			{
				case eStringType.Difficult:
					outString = "Already reach the top of  difficulty";
					break;
				case eStringType.FirstBuySkill:
					outString = "Do you want to buy the skill?";
					break;
				case eStringType.BuyMaxItem:
					outString = "Do you want to buy the Max Skill slots?";
					break;
			}
			
		}
		
		
		return outString;
		
	}
}
