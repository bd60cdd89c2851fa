/*
 * Class tagged EventClass that holds a single integer state code in mState.
 */
using UnityEngine;

[EventClass]
public class Event_UI_GuideEnd 
{
	//  -1 表示游戏还未开始开始游戏， 0 表示游戏开始，进行中，1表示屏幕中点
	public int mState;
}
