/*
 * Empty class tagged EventClass with no fields. Its type alone is the payload.
 */
using UnityEngine;

[EventClass]
public class Event_Fight_FloorCreateEnd 
{
}
