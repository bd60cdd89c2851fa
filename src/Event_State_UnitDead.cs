/*
 * Class tagged EventClass that holds a SpriteBase reference and an eUnitDieType value.
 */
using UnityEngine;

[EventClass]
public class Event_State_UnitDead
{
	public SpriteBase mDeadSpr;
	public eUnitDieType mDieType;
}
