/*
 * Class tagged EventClass that holds a single SkillExecuterBase reference for its receivers.
 */
using UnityEngine;

[EventClass]
public class Event_Skill_Trigger 
{
	public SkillExecuterBase mSkillExecuter;
}
