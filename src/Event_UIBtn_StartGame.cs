/*
 * Empty class tagged EventClass. Receivers react to its type alone.
 */
using UnityEngine;

[EventClass]
public class Event_UIBtn_StartGame 
{
}
