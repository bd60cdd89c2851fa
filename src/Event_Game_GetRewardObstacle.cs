/*
 * Class tagged EventClass that holds a SpriteStampBase stamp and a SpriteUnit reference.
 */
using UnityEngine;

[EventClass]
public class Event_Game_GetRewardObstacle 
{
	//发生交互的印记
	public SpriteStampBase mGetType;
	public SpriteUnit mUnit;

}
