/*
 * Class tagged EventClass that holds one SectionTray reference in mSection.
 */
using UnityEngine;

[EventClass]
public class Event_Game_SectionEnd  
{
	public SectionTray mSection;
}
