/*
 * Class tagged EventClass that carries one EH_Challenge reference for its receivers.
 */
using UnityEngine;

[EventClass]
public class Event_Game_ChallengeStart 
{
	public EH_Challenge mChallenge;
}
