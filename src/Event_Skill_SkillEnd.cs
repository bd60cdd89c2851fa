/*
 * Class tagged EventClass that carries one SkillExecuterBase reference in mSkillExecuter.
 */
using UnityEngine;

[EventClass]
public class Event_Skill_SkillEnd 
{
	public SkillExecuterBase mSkillExecuter;
}
