/*
 * Empty class tagged EventClass. Only its type reaches the receivers.
 */
using UnityEngine;

[EventClass]
public class Event_Guide_End 
{
}
