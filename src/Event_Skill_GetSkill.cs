/*
 * Class tagged EventClass that holds one SkillSingleTray reference in mGetSkill.
 */
using UnityEngine;

[EventClass]
public class Event_Skill_GetSkill
{
	public SkillSingleTray mGetSkill;
}
