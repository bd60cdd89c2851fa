/*
 * Class tagged EventClass that holds one boolean, which is false by default.
 */
using UnityEngine;

[EventClass]
public class Event_UI_ResultShowEnd 
{
	//是否需要强制退出游戏
	public bool mIsForceQuite = false;
}
