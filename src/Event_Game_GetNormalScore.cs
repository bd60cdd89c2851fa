/*
 * Class tagged EventClass that carries a single SpriteStampBase reference for receivers.
 */
using UnityEngine;

[EventClass]
public class Event_Game_GetNormalScore 
{
	public SpriteStampBase mStampbase;
}
