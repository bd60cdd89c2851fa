/*
 * Forwards animation clip events to a delegate, together with the name of the clip last started
 * through PlayAnimation or written to mPlayName.
 */
using UnityEngine;

//动画事件回调：动画片段上的事件调用OnAnimationEvent，回调(事件名,动画名)
public class AnimationEventCall : MonoBehaviour
{
    public Animation mAnimation;
    public AnimationEventCallBack mEventCallBack;
    public string mPlayName;

    void Awake()
    {
        // Falls back to the Animation on the same object only when none was assigned.
        if (mAnimation == null)
        {
            mAnimation = GetComponent<Animation>();
        }
    }

    public void PlayAnimation(string _name)
    {
        mPlayName = _name;
        mAnimation.Play(_name);
    }

    public void OnAnimationEvent(string _type)
    {
        // Events that arrive while no callback is set are dropped.
        if (mEventCallBack != null)
        {
            mEventCallBack(_type, mPlayName);
        }
    }
}
