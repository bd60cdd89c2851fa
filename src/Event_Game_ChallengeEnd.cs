/*
 * Class tagged EventClass that holds a single EH_Challenge reference in mChallenge.
 */
using UnityEngine;

[EventClass]
public class Event_Game_ChallengeEnd 
{
	public EH_Challenge mChallenge;
}
