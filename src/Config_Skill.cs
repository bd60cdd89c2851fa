//技能配置,id/10为技能组(eSkillConfig)
public class Config_Skill : ConfigBase
{
    /// <summary>
    /// Field names must match the JSON keys, because LitJson maps fields by name.
    /// </summary>
    public int type;
    //默认拥有
    public int defown;
    //持续轮数
    public int runlevel;
    public double value1;
    public float value2;
    public int buy;
    public string skill_name;
    public string skill_name_ch;
    public string explain_En;
    public string explain_Ch;
}
