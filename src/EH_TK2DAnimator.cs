/*
 * Finds a tk2dSpriteAnimator under the sprite's root and turns off automatic playback. It forwards
 * the animator's clip-completed and frame-event callbacks to the entity as
 * Event_Animation_EndEvent and Event_Animation_EventTriggered, carrying the animator, the clip
 * and, for frame events, the frame index.
 */
using UnityEngine;
/// <summary>
/// TK2d动画的
/// </summary>
public class EH_TK2DAnimator : SpriteHandler
{
    public tk2dSpriteAnimator mAnimator;
    public EH_TK2DAnimator()
    {

    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mAnimator = ToolsEx.FindScriptInChild<tk2dSpriteAnimator>(_root.mRoot);

        // Without an animator nothing is hooked up and mAnimator stays null.
        if(mAnimator == null)
        {
            return;
        }
        mAnimator.playAutomatically = false;
        // The callbacks are assigned rather than added, so they replace any handlers set on the
        // animator earlier.
        mAnimator.AnimationCompleted = AnimationCompleted;
        mAnimator.AnimationEventTriggered = AnimationEventTriggered;
    }

    private void AnimationEventTriggered(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip, int _index)
    {
        Event_Animation_EventTriggered _add = new Event_Animation_EventTriggered();
        _add.mAnimator = _animator;
        _add.mClip = _clip;
        _add.mIndex = _index;

        mEntity.BroadCastEvent(_add);
    }

    private void AnimationCompleted(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
    {
        Event_Animation_EndEvent _add = new Event_Animation_EndEvent();
        _add.mAnimator = _animator;
        _add.mClip = _clip;

        mEntity.BroadCastEvent(_add);
    }

    public override void Destory()
    {
        base.Destory();
    }

    public override void Update()
    {
        base.Update();
    }
}
