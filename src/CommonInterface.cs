using UnityEngine;
//暂时通用接口中不能申明参数结构，因为这类结构无法从全局使用，因为定义接口的类库只能被游戏所引用，
//所以以下是固定调用模式。
public class CommonInterface
{
}
