/*
 * Data class tagged EventClass that holds a tk2d sprite animator and its clip.
 */
using UnityEngine;

[EventClass]
public class Event_Animation_EndEvent 
{
	public tk2dSpriteAnimator mAnimator = null;
	public tk2dSpriteAnimationClip mClip = null;
}
