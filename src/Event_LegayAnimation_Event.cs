/*
 * Class tagged EventClass that holds an animation state, an event type and a string, plus a TYPE
 * constant equal to its class name.
 */
using UnityEngine;

[EventClass]
public class Event_LegayAnimation_Event
{
    public const string TYPE = "Event_LegayAnimation_Event";
	
	public eAnimationState mState;
	public eAnimationEventType mEvent;
	public string mStr;
}
