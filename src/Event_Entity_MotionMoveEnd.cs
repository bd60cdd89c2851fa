using UnityEngine;


//对应的摄像机移动结束的状态
[EventClass]
public class Event_Entity_MotionMoveEnd
{

}
