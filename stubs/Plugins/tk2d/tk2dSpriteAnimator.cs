// Stand-in of 2D Toolkit: sprite animation clips and the animator that steps their frames at the clip's fps.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
    public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once }

    public string name;
    public float fps = 30;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public WrapMode wrapMode = WrapMode.Loop;
    public int loopStart;

    public float allTime { get { return fps > 0 ? frames.Length / fps : 0; } }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public tk2dSpriteAnimationClip DefaultClip;
    public bool playAutomatically = true;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    tk2dSpriteAnimationClip mClip;
    float mTime;
    int mFrame = -1;

    public tk2dSpriteAnimationClip CurrentClip { get { return mClip != null ? mClip : DefaultClip; } }
    public bool Playing { get; private set; }
    public int CurrentFrame { get { return mFrame; } }

    void Start()
    {
        if (playAutomatically && DefaultClip != null && !Playing) Play(DefaultClip);
    }

    public void Play(string _name)
    {
        foreach (tk2dSpriteAnimationClip clip in clips)
            if (clip != null && clip.name == _name) { Play(clip); return; }
    }

    public void Play(tk2dSpriteAnimationClip _clip)
    {
        mClip = _clip;
        mTime = 0;
        mFrame = -1;
        Playing = true;
        Step(0);
    }

    public void Stop() { Playing = false; }

    void Update()
    {
        if (Playing) Step(Time.deltaTime);
    }

    // advance to the frame of the elapsed time, raising the events of each frame passed
    void Step(float _dt)
    {
        tk2dSpriteAnimationClip clip = mClip;
        int count = clip != null ? clip.frames.Length : 0;
        if (count == 0 || clip.fps <= 0) { Playing = false; return; }
        mTime += _dt;
        int target = (int)(mTime * clip.fps);
        int loopStart = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection ? Mathf.Clamp(clip.loopStart, 0, count - 1) : 0;
        while (mFrame < target && Playing && mClip == clip)
        {
            mFrame++;
            if (mFrame >= count)
            {
                if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
                {
                    mFrame = count - 1;
                    Playing = false;
                    if (AnimationCompleted != null) AnimationCompleted(this, clip);
                    return;
                }
                int loopLen = count - loopStart;
                mFrame = loopStart;
                target -= count - loopStart;
                mTime -= loopLen / clip.fps;
            }
            if (clip.frames[mFrame] != null && clip.frames[mFrame].triggerEvent && AnimationEventTriggered != null)
                AnimationEventTriggered(this, clip, mFrame);
        }
    }
}
