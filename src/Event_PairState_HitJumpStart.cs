/*
 * Class tagged EventClass that holds one Vector3 position in mHitPos.
 */
using UnityEngine;

[EventClass]
public class Event_PairState_HitJumpStart
{
	public Vector3 mHitPos;
}
