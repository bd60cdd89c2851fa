/*
 * Class tagged EventClass that carries one integer in mHpChange.
 */
using UnityEngine;

[EventClass]
public class Event_State_HpChange 
{
	public int mHpChange;
}
