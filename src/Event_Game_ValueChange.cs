/*
 * Class tagged EventClass that holds a change-type enum and two floats, both zero by default.
 */
using UnityEngine;

[EventClass]
public class Event_Game_ValueChange 
{
	//改变值 的类型
	public eChangeValueType mChangeType;
	
	public float mValue = 0.0f;  //改变后的值
	
	public float mAddValue = 0.0f;
}
