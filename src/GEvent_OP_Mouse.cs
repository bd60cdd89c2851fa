/*
 * Event type marked [EventClass] with a single eDirect field.
 */
using UnityEngine;

//点击操作：按下、抬起
[EventClass]
public class GEvent_OP_Mouse
{
	public eDirect mDir;
}
