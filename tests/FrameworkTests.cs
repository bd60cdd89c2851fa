/*
 * Tests the framework's event bus, stage switching, timers and thread pipes by driving a
 * GameManager by hand. StartManager builds a TestManager that registers two named stages and a
 * load stage, hooks a global SwitchListener, begins the "Head" stage and runs two frames. Run
 * advances EngineLoop by 0.1 seconds and then calls Update, once per frame. The stages and the
 * switch listener all append to the static sLog, which StartManager clears, so each expected list
 * records the order of switch events, Start calls and Destory calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests : TestWorld
{
    /// <summary>
    /// Static and shared by every test in the class. Only StartManager clears it, so a test that
    /// builds its own GameManager leaves earlier entries in place.
    /// </summary>
    public static List<string> sLog = new List<string>();

    class FocusListener
    {
        public List<bool> mGot = new List<bool>();

        [EventMethod(0)]
        void OnFocus(Event_System_OnApplicationFocus _event)
        {
            // Keeps every focus value it is sent, in order, so a test can compare the exact
            // sequence that was delivered.
            mGot.Add(_event.isFocus);
        }
    }

    class SwitchListener
    {
        [EventMethod(typeof(Event_Stage_Switch))]
        void OnSwitch(Event_Stage_Switch _event)
        {
            // The log entry reads "last>next". The first switch has no previous stage, and the
            // expected log shows it as ">Head".
            sLog.Add(_event.mLastStage + ">" + _event.mNextStage);
        }
    }

    public class TestStage : NormalStageBase
    {
        public TestStage(string _name) : base(_name) { }
        public override void Start()
        {
            base.Start();
            // The entry is logged after base.Start, so it appears only once the base start has
            // run.
            sLog.Add("start " + stageType);
        }
        public override void Destory()
        {
            // The entry is logged before base.Destory, so "destory Head" comes ahead of anything
            // the base teardown triggers, such as the "Head>Start" switch entry.
            sLog.Add("destory " + stageType);
            base.Destory();
        }
    }
    /// <summary>
    /// The name passed to the base is what stageType prints, so StageA logs as "Head" and StageB as
    /// "Start".
    /// </summary>
    public class StageA : TestStage { public StageA() : base("Head") { } }
    public class StageB : TestStage { public StageB() : base("Start") { } }

    class TestManager : GameManager
    {
        public override void Initialize()
        {
            base.Initialize();
            // These registered names are the strings that Begin and SwitchStageGoble use to select
            // a stage.
            RegisterStage<StageA>("Head");
            RegisterStage<StageB>("Start");
            AddLoadStage(new LoadStage());
        }
        public void Begin(string _name)
        {
            StartStage(_name);
        }
    }

    TestManager StartManager()
    {
        sLog.Clear();
        TestManager manager = new TestManager();
        manager.Awake();
        // The listener is registered before Begin, so the very first switch is also logged.
        EventInterface.RegistEventListenerGlobal(new SwitchListener());
        manager.Begin("Head");
        // Two 0.1-second frames let the initial switch finish before a test issues its own.
        Run(manager, 2);
        return manager;
    }

    static void Run(GameManager _manager, int _frames)
    {
        for (int i = 0; i < _frames; i++)
        {
            // The clock steps before Update, so Run(manager, 4) feeds 0.4 seconds to the manager.
            EngineLoop.Step(0.1f);
            _manager.Update();
        }
    }

    [Fact]
    public void BroadcastReachesListenerUntilUnregistered()
    {
        GameManager manager = new GameManager();
        manager.Awake();
        FocusListener listener = new FocusListener();
        EventInterface.RegistEventListenerGlobal(listener);
        manager.OnApplicationFocus(true);
        // Only the first broadcast arrives. The false sent after unregistering is never recorded,
        // so mGot must be exactly {true}.
        EventInterface.UnRegistEventListenerGlobal(listener);
        manager.OnApplicationFocus(false);
        Assert.Equal(new List<bool>() { true }, listener.mGot);
    }

    [Fact]
    public void SwitchStageReplacesAndPushes()
    {
        TestManager manager = StartManager();
        ToolInterface.SwitchStageGoble(eStageChangeOp.Replace, "Start");
        Run(manager, 4);
        Assert.Equal(new List<string>() { ">Head", "start Head", "destory Head", "Head>Start", "start Start" }, sLog);

        sLog.Clear();
        FocusListener onB = new FocusListener();
        EventInterface.RegistEventListener(onB);
        // The expected log holds only "start Head", with no switch entry and no "destory Start". A
        // push is therefore expected neither to raise a logged switch nor to destroy the stage it
        // suspends.
        ToolInterface.SwitchStageGoble(eStageChangeOp.Push, "Head");
        Run(manager, 3);
        Assert.Equal(new List<string>() { "start Head" }, sLog);
        //Start被压栈挂起，Head的事件总线不再发给Start的监听者
        EventInterface.BroadCastEvent(new Event_System_OnApplicationFocus() { isFocus = true });
        Assert.Empty(onB.mGot);

        // After the push, the stage state query is expected to report Active for the stage now on
        // top.
        IT_Stage_GetState state = new IT_Stage_GetState();
        Interface.Call(state);
        Assert.Equal(eStageState.Active, state.rState);
    }

    [Fact]
    public void TimerFiresOnceItsTimeHasPassed()
    {
        TestManager manager = StartManager();
        int fired = 0;
        // StartManager has already run, so the timer counts only frames after this call. Four
        // frames give 0.4 s, which is below 0.45, so nothing fires. The fifth frame reaches 0.5 s
        // and fires once. Ten more frames prove the timer does not repeat.
        TimeInterface.AddTimer(0.45f, _tick => fired++);
        Run(manager, 4);
        Assert.Equal(0, fired);
        Run(manager, 1);
        Assert.Equal(1, fired);
        Run(manager, 10);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void ThreadPipeRunsStepsInOrder()
    {
        TestManager manager = StartManager();
        IT_Timer_AddThreadPipe it = new IT_Timer_AddThreadPipe();
        // Interface.Call fills rThreadPipe with a new pipe.
        Interface.Call(it);
        ThreadNetPipe pipe = it.rThreadPipe;
        List<string> steps = new List<string>();
        int waited = 0;
        // Steps pushed under the same first argument must run in push order, so a1, a2 and a3 are
        // checked in order. For the other group only the presence of b2 is asserted, and no order
        // between the two groups is asserted.
        pipe.Push(0, new ThreadSingleMethod(() => steps.Add("a1")));
        // The condition is polled until it returns true. With values 1, 2 and 3, waited ending at
        // exactly 3 shows that polling stops at the first true.
        pipe.Push(0, new ThreadExtendMethod(() => steps.Add("a2"), () => ++waited >= 3));
        // 0.25 s spans three 0.1-second frames, and the twelve frames run below allow 1.2 s in
        // all.
        pipe.Push(1, new ThreadTimer(0.25f));
        pipe.Push(1, new ThreadSingleMethod(() => steps.Add("b2")));
        pipe.Push(0, new ThreadSingleMethod(() => steps.Add("a3")));
        pipe.AddCallBack(_pipe => steps.Add("end"));
        pipe.Start();
        Run(manager, 12);
        Assert.Equal(3, waited);
        // The callback is expected to run after every step, and the pipe then ends in the Dead
        // phase.
        Assert.Equal("end", steps[steps.Count - 1]);
        Assert.True(steps.IndexOf("a1") < steps.IndexOf("a2") && steps.IndexOf("a2") < steps.IndexOf("a3"));
        Assert.Contains("b2", steps);
        Assert.Equal(eGeneralPhase.Dead, pipe.state);
    }
}
