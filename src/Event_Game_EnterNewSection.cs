/*
 * Class tagged EventClass that holds one SectionTray reference in mNewSection.
 */
using UnityEngine;

[EventClass]
public class Event_Game_EnterNewSection 
{
	public SectionTray mNewSection;
}
