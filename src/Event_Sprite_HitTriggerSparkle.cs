using UnityEngine;

[EventClass]
public class Event_Sprite_HitTriggerSparkle
{
	public SpritePlayer mHitPlayer;
}
