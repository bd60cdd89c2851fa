/*
 * Data class tagged EventClass that holds a tk2d animator, a clip and an integer index.
 */
using UnityEngine;

[EventClass]
public class Event_Animation_EventTriggered  
{
	public tk2dSpriteAnimator mAnimator = null;
	public tk2dSpriteAnimationClip mClip = null;
	public int mIndex = 0;
}
