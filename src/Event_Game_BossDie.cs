/*
 * Class tagged EventClass that holds one integer state value in mState.
 */
using UnityEngine;

[EventClass]
public class Event_Game_BossDie 
{
	public int mState;
}
