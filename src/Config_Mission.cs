//任务配置
public class Config_Mission : ConfigBase
{
    //0:主线任务 1:宝箱任务
    public int maintype;
    //场景
    public int mainLev;
    public int mainGroup;
    //依次要完成的条件
    public int[] unlock;
    //条件要求先完成的任务
    public int unmisson;
    //奖励的技能ID
    public int reward;
    //奖励的日光徽章
    public int sunbadge;
    //目标值(购买条件时为价格)
    public double value1;
    //引导编号
    public float value3;
    //推出的难度
    public int outDiff;
    public int outLoop;
    public int achieve;
    public string name;
    public string name_ch;
}
