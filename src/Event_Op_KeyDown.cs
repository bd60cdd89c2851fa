/*
 * Class tagged EventClass that holds the integer mOP, which defaults to zero.
 */
using UnityEngine;

[EventClass]
public class Event_Op_KeyDown 
{
	public int mOP = 0;
}
