/*
 * Class tagged EventClass that holds the integer mNowLoop, which defaults to zero.
 */
using UnityEngine;

[EventClass]
public class Event_Game_LoopAdd 
{
	public int mNowLoop = 0;
}
