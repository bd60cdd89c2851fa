//难度配置,id为难度
public class Config_Difficulty : ConfigBase
{
    /// <summary>
    /// Start, grow and limit values, read from the JSON row.
    /// </summary>
    public float start_bounes;
    public float grow_bounes;
    public float limit_bounes;
}
