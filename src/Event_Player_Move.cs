/*
 * Class tagged EventClass that holds the float mDistance, which defaults to zero.
 */
using UnityEngine;

[EventClass]
public class Event_Player_Move
{
	public float mDistance = 0.0f;
}
