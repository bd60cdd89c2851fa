/*
 * Class tagged EventClass that holds a tk2d animator and clip, both null until assigned.
 */
using UnityEngine;

//动画结束
[EventClass]
public class Event_Player_AnimationEnd  
{
	public tk2dSpriteAnimator mAnimator = null;
	public tk2dSpriteAnimationClip mClip = null;
}
