/*
 * Class tagged EventClass that carries one SpriteStampBase reference in mStampbase.
 */
using UnityEngine;

[EventClass]
public class Event_Game_GetSpecialScore 
{
	public SpriteStampBase mStampbase;
}
