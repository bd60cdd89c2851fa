using UnityEngine;

[EventClass]
public class Event_RewardSpiceal_GetScore 
{
}
