/*
 * Class tagged EventClass that carries one SpriteBase reference in mInjureSpr.
 */
using UnityEngine;

[EventClass]
public class Event_State_UnitInjured 
{
	public SpriteBase mInjureSpr;
}
