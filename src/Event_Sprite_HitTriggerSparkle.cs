/*
 * Class tagged EventClass that holds a TYPE constant equal to its class name and one SpritePlayer
 * reference.
 */
using UnityEngine;

[EventClass]
public class Event_Sprite_HitTriggerSparkle
{
    public const string TYPE = "Event_Sprite_HitTriggerSparkle";
	public SpritePlayer mHitPlayer;
}
