/*
 * Class tagged EventClass with no instance fields, only a TYPE constant equal to its name.
 */
using UnityEngine;


[EventClass]
public class Event_Sprite_TriggerSparkle 
{
    public const string TYPE = "Event_Sprite_TriggerSparkle";
}
