/*
 * Class tagged EventClass that holds two SpriteStateBase references, the next state and the last
 * state.
 */
using UnityEngine;

//状态发生切换
[EventClass]
public class Event_State_ChangeEvent  
{
	public SpriteStateBase mNextState;
	public SpriteStateBase mLastState;
}
