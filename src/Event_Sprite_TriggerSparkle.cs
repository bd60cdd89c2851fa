using UnityEngine;


[EventClass]
public class Event_Sprite_TriggerSparkle 
{
}
