/*
 * Empty class tagged EventClass. It carries no fields, only its type.
 */
using UnityEngine;

[EventClass]
public class Event_PairState_DeadFront 
{
}
