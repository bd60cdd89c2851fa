// Stand-in of 2D Toolkit: the sprite animator and its clip. Clips are engine assets and not here:
// the current clip is blank (no frames, no time), so nothing raises the animator's callbacks.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once }

    public WrapMode wrapMode;
    public float allTime;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool playAutomatically = true;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    public tk2dSpriteAnimationClip CurrentClip { get; } = new tk2dSpriteAnimationClip();
}
