/*
 * Class tagged EventClass that carries one eGameResultUIState value in mEndState.
 */
using UnityEngine;

[EventClass]
public class Event_UI_ResultEndFinish 
{
	public eGameResultUIState mEndState;
}
