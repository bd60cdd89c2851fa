/*
 * Class tagged EventClass that holds two integers, mValue and mAddValue.
 */
using UnityEngine;

[EventClass]
public class Event_PreGame_SunBadge 
{
	public int mValue;
	public int mAddValue;
}
