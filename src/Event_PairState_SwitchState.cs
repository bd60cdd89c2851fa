/*
 * Class tagged EventClass that carries one ePairState value in mChangeState.
 */
using UnityEngine;

[EventClass]
public class Event_PairState_SwitchState 
{
	public ePairState mChangeState;
}
