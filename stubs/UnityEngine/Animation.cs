// Stand-in of the Unity engine: Animation, AnimationState and AnimationClip (state only; clips are blank).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType { AlwaysAnimate }

    public class AnimationClip : Object
    {
        public float length;
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public bool enabled;
        public float time, speed = 1;
        public string name;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationClip mClip;
        public AnimationCullingType cullingType;
        public AnimationClip clip { get => mClip ??= GetClip("Default"); set => mClip = value; }
        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes a new state with a blank clip here, where Unity returns
                // null.
                if (!mStates.TryGetValue(name, out var s)) mStates[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }
        public AnimationClip GetClip(string name) => this[name].clip;
        public bool Play() => Play(clip.name);
        /// <summary>
        /// Switches at once, ignoring fadeLength, while Unity blends the two states over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public bool Play(string animation)
        {
            foreach (var s in mStates.Values) s.enabled = false;
            var st = this[animation];
            st.enabled = true; st.time = 0;
            return true;
        }
        internal override void AfterClone()
        {
            var old = mStates;
            mStates = new Dictionary<string, AnimationState>();
            foreach (var kv in old) mStates[kv.Key] = new AnimationState { name = kv.Key, clip = kv.Value.clip, speed = kv.Value.speed };
        }
    }
}
