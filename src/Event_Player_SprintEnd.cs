/*
 * Empty class tagged EventClass. Its type alone tells receivers anything.
 */
using UnityEngine;

[EventClass]
public class Event_Player_SprintEnd 
{
}
