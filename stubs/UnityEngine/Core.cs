// Stand-in of the Unity engine: Time, Debug, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float sTime, sDelta, sUnscaledTime;
        internal static float sFixedTime;
        internal static bool sInFixed;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => sInFixed ? sFixedTime : sTime;
        public static float deltaTime => sInFixed ? fixedDeltaTime : sDelta;
        public static float unscaledTime => sUnscaledTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            sUnscaledTime += dt;
            // There is no cap on the step here, while Unity limits deltaTime to
            // Time.maximumDeltaTime.
            sDelta = dt * timeScale; sTime += sDelta;
        }
        internal static void Reset()
        {
            sTime = sDelta = sUnscaledTime = sFixedTime = 0;
            frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; sInFixed = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float mSeconds; public WaitForSeconds(float seconds) { mSeconds = seconds; } }

    public class AsyncOperation : YieldInstruction
    {
        readonly int mFrame = Time.frameCount;
        /// <summary>
        /// Done on any later frame, with progress only 0 or 1, whatever the work, while Unity
        /// follows the real load.
        /// </summary>
        public bool isDone => Time.frameCount > mFrame;
        public float progress => isDone ? 1 : 0;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        object mWait;
        float mResumeAt;
        int mFrame;

        internal bool Ready()
        {
            switch (mWait)
            {
                case WaitForSeconds _: return Time.time >= mResumeAt;
                case Coroutine c: return c.mDone;
                case AsyncOperation op: return op.isDone;
                case WWW w: return w.isDone;
                default: return Time.frameCount > mFrame;
            }
        }
        internal void Resume()
        {
            while (!mDone)
            {
                var top = mStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); mDone = true; return; }
                if (!moved)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) mDone = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { mStack.Push(nested); continue; }
                mWait = y;
                mFrame = Time.frameCount;
                if (y is WaitForSeconds w) mResumeAt = Time.time + w.mSeconds;
                return;
            }
        }
    }
}
