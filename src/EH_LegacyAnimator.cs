/*
 * Plays legacy Animation clips named after eAnimationState values and rebroadcasts clip events to
 * the owning entity. Register finds the Animation under the sprite's root. SetUpEventListen
 * attaches or reuses an AnimationEventCall and points its callback here. Each play call then
 * updates the callback's clip name, so events report which state they came from.
 */
using UnityEngine;

/// <summary>
/// 旧版Animation动画，动画事件以Event_LegayAnimation_Event广播
/// </summary>
public class EH_LegacyAnimator : SpriteHandler
{
    public Animation mAnimator;
    protected AnimationEventCall mEventCall;
    protected float mFadeTime = 0.2f;

    public EH_LegacyAnimator()
    {
    }

    public void PlayAnimation(eAnimationState _state)
    {
        string name = _state.ToString();
        SetPlayName(name);
        // The clip name must match the enum's ToString exactly.
        mAnimator.Play(name);
    }

    public void PlayAnimationFade(eAnimationState _state)
    {
        string name = _state.ToString();
        SetPlayName(name);
        // Crossfades over mFadeTime, which is 0.2 seconds.
        mAnimator.CrossFade(name, mFadeTime);
    }

    public AnimationClip GetAnimationClip(eAnimationState _state)
    {
        return mAnimator.GetClip(_state.ToString());
    }

    //开始侦听动画事件
    public void SetUpEventListen()
    {
        // Returns early once set up, so the listener is not attached twice.
        if (mEventCall != null)
        {
            return;
        }
        mEventCall = mAnimator.gameObject.GetComponent<AnimationEventCall>();
        if (mEventCall == null)
        {
            mEventCall = mAnimator.gameObject.AddComponent<AnimationEventCall>();
        }
        // mAnimation is assigned directly, so the component does not depend on its own lookup.
        mEventCall.mAnimation = mAnimator;
        mEventCall.mEventCallBack = AnimationEventBack;
    }

    protected void SetPlayName(string _name)
    {
        if (mEventCall != null)
        {
            mEventCall.mPlayName = _name;
        }
    }

    protected void AnimationEventBack(string _type, string _name)
    {
        eAnimationState state;
        // Events are dropped when there is no entity, or when the clip name is not an
        // eAnimationState, such as a clip started elsewhere under another name.
        if (mEntity == null || !System.Enum.TryParse(_name, out state))
        {
            return;
        }
        Event_LegayAnimation_Event add = new Event_LegayAnimation_Event();
        add.mState = state;
        // An event type that doesn't parse leaves mEvent at its default, but the raw string still
        // reaches listeners in mStr.
        System.Enum.TryParse(_type, out add.mEvent);
        add.mStr = _type;
        mEntity.BroadCastEvent(add);
    }

    public override void Register(SpriteBase _root)
    {
        base.Register(_root);
        mAnimator = _root.mRoot.FindScriptInChild<Animation>();
    }

    public override void Destory()
    {
        base.Destory();
        if (mEventCall != null)
        {
            // Clearing the callback stops the component left on the animation object from calling
            // back here.
            mEventCall.mEventCallBack = null;
            mEventCall = null;
        }
        mEntity = null;
    }
}
