/*
 * Class tagged EventClass that holds one boolean flag, which is false unless the sender sets it.
 */
using UnityEngine;

[EventClass]
public class Event_Game_StartToReset 
{
	//有些情况不需要重置道具分数（1.除了第一场战斗。2.因为受伤结束本场战斗）
	public bool mIsClearSocre;
}
