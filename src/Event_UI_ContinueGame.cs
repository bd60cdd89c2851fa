/*
 * Empty class tagged EventClass. It carries nothing beyond its type.
 */
using UnityEngine;

[EventClass]
public class Event_UI_ContinueGame 
{
}
