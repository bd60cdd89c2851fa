/*
 * Class tagged EventClass that carries one string in mEventString.
 */
using UnityEngine;

//动画中携带的事件
[EventClass]
public class Event_Player_AnimationEvent 
{
	public string mEventString;
}
