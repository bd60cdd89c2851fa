/*
 * Class tagged EventClass with no fields. Receivers learn only from its type.
 */
using UnityEngine;

[EventClass]
public class Event_Game_BOSSComeOut
{
	
}
