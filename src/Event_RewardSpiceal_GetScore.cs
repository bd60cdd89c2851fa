/*
 * Class tagged EventClass with no instance fields, only a TYPE constant equal to its class name.
 */
using UnityEngine;

[EventClass]
public class Event_RewardSpiceal_GetScore 
{
    public const string TYPE = "Event_RewardSpiceal_GetScore";
}
