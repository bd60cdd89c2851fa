/*
 * Holds one table per eConfigType, each parsed from a JSON TextAsset, and looks entries up by type
 * and id. SetConfig must fill a type's table before GetConfig can find anything in it.
 */
using UnityEngine;

/// <summary>
/// Selects which table SetConfig fills and which one GetConfig reads.
/// </summary>
public enum eConfigType
{
    Condition,
    Mission,
    Skill,
    Difficulty,
}

//配置表管理,配置为json文本
public class ConfigMgr
{
    /// <summary>
    /// Single shared instance, created when the type is first used.
    /// </summary>
    public static ConfigMgr instance = new ConfigMgr();

    public ConfigTray<Config_Condition> mCondition = new ConfigTray<Config_Condition>();
    public ConfigTray<Config_Mission> mMission = new ConfigTray<Config_Mission>();
    public ConfigTray<Config_Skill> mSkill = new ConfigTray<Config_Skill>();
    public ConfigTray<Config_Difficulty> mDifficulty = new ConfigTray<Config_Difficulty>();

    public ConfigMgr()
    {
    }

    /// <summary>
    /// Each call replaces the chosen table's previous contents with the parsed text.
    /// </summary>
    public void SetConfig(TextAsset _asset, eConfigType _type)
    {
        // Types without a case are ignored.
        switch (_type)
        {
            case eConfigType.Condition:
                mCondition.SetUp(_asset.text);
                break;
            case eConfigType.Mission:
                mMission.SetUp(_asset.text);
                break;
            case eConfigType.Skill:
                mSkill.SetUp(_asset.text);
                break;
            case eConfigType.Difficulty:
                mDifficulty.SetUp(_asset.text);
                break;
        }
    }

    public T GetConfig<T>(eConfigType _type, int _id) where T : ConfigBase
    {
        ConfigBase config = null;
        switch (_type)
        {
            case eConfigType.Condition:
                config = mCondition.GetConfig(_id);
                break;
            case eConfigType.Mission:
                config = mMission.GetConfig(_id);
                break;
            case eConfigType.Skill:
                config = mSkill.GetConfig(_id);
                break;
            case eConfigType.Difficulty:
                config = mDifficulty.GetConfig(_id);
                break;
        }
        // The as cast yields null when the id is missing. It also yields null when T doesn't match
        // the table's row type, for example asking the Skill table for Config_Mission.
        return config as T;
    }
}
