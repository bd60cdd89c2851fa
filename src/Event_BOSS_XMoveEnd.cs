/*
 * Empty class tagged EventClass. It carries no data, so only its type tells receivers anything.
 */
using UnityEngine;

[EventClass]
public class Event_BOSS_XMoveEnd  
{

}
