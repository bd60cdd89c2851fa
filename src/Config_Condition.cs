//任务条件配置
public class Config_Condition : ConfigBase
{
    //0:系统条件(购买,解锁) 1:关卡内完成的条件
    public int type;
    //是否跨局累加
    public int is_addup;
    public string name;
    public string name_Ch;
    //%1:目标值 %l:解锁的任务名
    public string explain_En;
    public string explain_Ch;
}
