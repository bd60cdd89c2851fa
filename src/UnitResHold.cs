//单位资源
public class UnitResHold
{
}
