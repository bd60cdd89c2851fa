/*
 * Class tagged EventClass with no fields. It is signalled by its type only.
 */
using UnityEngine;

[EventClass]
public class Event_PrepareUI_NoMoreGold
{
}
