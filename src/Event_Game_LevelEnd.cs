/*
 * Class tagged EventClass that holds LevelLogicData, which is null until a sender sets it.
 */
using UnityEngine;

[EventClass]
public class Event_Game_LevelEnd
{
	public LevelLogicData mEndCreateData = null;
}
