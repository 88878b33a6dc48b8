/*
 * Checks the update managers, pause manager, time manager and coroutine dispatcher as they run
 * under EngineLoop.Step, where each step is one frame of the given length. Probes record their
 * names in the shared _log, so the order in which subscribers were called can be compared as a
 * list. Every test builds fresh managers on one TimeManager, and the constructor resets the loop
 * first so that nothing from an earlier test is still subscribed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using UnityEngine;
using Xunit;

namespace Tests.Libraries
{
    /// <summary>
    /// Steps the shared static loop, so the class joins the collection whose tests never run in
    /// parallel.
    /// </summary>
    [Collection(EngineCollection.NAME)]
    public class BlindTimeTests
    {
        private readonly List<string> _log = new List<string>();
        private readonly TimeManager _time = new TimeManager();

        public BlindTimeTests() => EngineLoop.Reset();

        /// <summary>
        /// An update subscriber that logs its name and keeps the last delta it received;
        /// OnUpdateAction lets a test change the manager from inside a pass.
        /// </summary>
        private sealed class Probe : IUpdateable
        {
            private readonly string _name;
            private readonly List<string> _log;
            public Action OnUpdateAction;
            /// <summary>
            /// -1 marks a probe that has never been updated.
            /// </summary>
            public float LastDelta = -1;

            public Probe(string name, int priority, List<string> log)
            {
                _name = name;
                UpdatePriority = priority;
                _log = log;
            }

            public int UpdatePriority { get; }

            public void OnUpdate(float deltaTime)
            {
                _log.Add(_name);
                LastDelta = deltaTime;
                OnUpdateAction?.Invoke();
            }
        }

        private Probe Make(string name, int priority = 0) => new Probe(name, priority, _log);

        /// <summary>
        /// Lower priorities run first (1 before 5 before 9), and within one priority the newest
        /// subscription runs first, so "second" precedes "first". Subscribing the same probe again
        /// returns false, and the probe still runs only once.
        /// </summary>
        [Fact]
        public void OrderIsPriorityThenNewestFirstAndARepeatSubscriptionIsIgnored()
        {
            var manager = new UpdateManager(_time);
            manager.Subscribe(Make("late", 5));
            manager.Subscribe(Make("first", 1));
            manager.Subscribe(Make("second", 1));
            var twice = Make("twice", 9);
            Assert.True(manager.Subscribe(twice));
            Assert.False(manager.Subscribe(twice));

            EngineLoop.Step(0.1f);

            Assert.Equal(new[] { "second", "first", "late", "twice" }, _log);
        }

        [Fact]
        public void LateUpdateManagerRunsAfterUpdateManagerEachFrame()
        {
            // LateUpdateManager is subscribed first, yet its probe runs after the update probe in
            // each of the two frames.
            new LateUpdateManager(_time).Subscribe(Make("late"));
            new UpdateManager(_time).Subscribe(Make("update"));

            EngineLoop.Step(0.1f);
            EngineLoop.Step(0.1f);

            Assert.Equal(new[] { "update", "late", "update", "late" }, _log);
        }

        [Fact]
        public void TimeDependantSubscribersFollowScaleAndPauseWhileOthersAlwaysRun()
        {
            var manager = new UpdateManager(_time);
            var pause = new PauseManager(new List<IPausable> { manager });
            var always = Make("always");
            var scaled = Make("scaled");
            manager.Subscribe(always);
            manager.SubscribeTimeDependant(scaled);

            // With scale 0.5, the time-dependent probe gets 0.1 × 0.5 = 0.05, while the plain
            // probe gets the raw 0.1.
            _time.TimeScale = 0.5f;
            EngineLoop.Step(0.1f);
            Assert.Equal(0.1f, always.LastDelta, 5);
            Assert.Equal(0.05f, scaled.LastDelta, 5);

            // Frame two is paused and frame three has scale 0; in both, only the plain probe runs,
            // giving the log always, scaled, always, always.
            pause.Pause();
            EngineLoop.Step(0.1f);
            pause.Unpause();
            _time.TimeScale = 0;
            EngineLoop.Step(0.1f);

            Assert.Equal(new[] { "always", "scaled", "always", "always" }, _log);
        }

        [Fact]
        public void RemovalDuringAPassIsDeferredAndAdditionsWaitForTheNextPass()
        {
            var manager = new UpdateManager(_time);
            var earlier = Make("earlier");
            var later = Make("later");
            var added = Make("added");
            manager.Subscribe(earlier);
            manager.Subscribe(later);
            // "later" runs first in its priority and removes "earlier", which still runs this pass.
            later.OnUpdateAction = () =>
            {
                manager.Unsubscribe(earlier);
                // The addition is queued too: "added" first runs in the second frame, ahead of
                // "later" as the newer subscriber, and "earlier" is gone by then.
                manager.Subscribe(added);
                later.OnUpdateAction = null;
            };

            EngineLoop.Step(0.1f);
            EngineLoop.Step(0.1f);

            Assert.Equal(new[] { "later", "earlier", "added", "later" }, _log);
        }

        [Fact]
        public void ResubscribingCancelsAQueuedRemoval()
        {
            var manager = new UpdateManager(_time);
            var probe = Make("probe");
            manager.Subscribe(probe);
            // Unsubscribing queues the removal; Subscribe then returns false because the probe is
            // still subscribed, and it cancels the removal, so the probe runs in the next frame.
            manager.Unsubscribe(probe);

            Assert.False(manager.Subscribe(probe));
            EngineLoop.Step(0.1f);
            Assert.Equal(new[] { "probe" }, _log);
        }

        [Fact]
        public void TimeScaleIsClampedAndAnnouncedOnEveryAssignment()
        {
            var announced = new List<float>();
            _time.TimeScaleChanged += announced.Add;

            // -2 is clamped to 0, and setting 0 again still raises the event, so two announcements
            // of 0 arrive.
            _time.TimeScale = -2;
            _time.TimeScale = 0;

            Assert.Equal(0, _time.TimeScale);
            Assert.Equal(new[] { 0f, 0f }, announced);
        }

        private sealed class Pausable : IPausable
        {
            public bool IsPaused { get; set; }
        }

        [Fact]
        public void PauseManagerKeepsNoCountAndLeavesRemovedPausablesAlone()
        {
            var kept = new Pausable();
            var removed = new Pausable();
            // The manager accepts a null list and collects its pausables through AddPausable.
            var pause = new PauseManager(null);
            pause.AddPausable(kept);
            pause.AddPausable(removed);

            pause.Pause();
            // A second Pause adds nothing: one Unpause is enough for kept, while removed, taken
            // out before the Unpause, stays paused.
            pause.Pause();
            pause.RemovePausable(removed);
            pause.Unpause();

            Assert.False(kept.IsPaused);
            Assert.True(removed.IsPaused);
        }

        /// <summary>
        /// Logs one entry per resume and yields null to wait one frame, so a count of n takes n
        /// resumes plus a final one to finish.
        /// </summary>
        private IEnumerator Steps(string name, int count)
        {
            for (var i = 0; i < count; i++)
            {
                _log.Add($"{name}{i}");
                yield return null;
            }
        }

        private static CoroutineDispatcher Dispatcher() => new GameObject("dispatcher").AddComponent<CoroutineDispatcher>();

        [Fact]
        public void FinishedJobIsDoneBeforeItsCallbackRuns()
        {
            var dispatcher = Dispatcher();
            var doneInCallback = false;
            // Run starts the job at once, logging a0 before any frame; frame one logs a1, and
            // frame two ends the job, at which point IsDone already reports it as done inside the
            // callback.
            var id = dispatcher.Run(Steps("a", 2), doneId => doneInCallback = dispatcher.IsDone(doneId));

            Assert.False(dispatcher.IsDone(id));
            EngineLoop.Step(0.1f);
            EngineLoop.Step(0.1f);

            Assert.True(doneInCallback);
            Assert.Equal(new[] { "a0", "a1" }, _log);
        }

        [Fact]
        public void StoppedJobNeverCallsBack()
        {
            var dispatcher = Dispatcher();
            var called = false;
            var id = dispatcher.Run(Steps("a", 3), _ => called = true);

            // Run has already logged a0; Stop returns true once and false for an id that is
            // already stopped, and four later frames neither resume the job nor call back.
            Assert.True(dispatcher.Stop(id));
            Assert.False(dispatcher.Stop(id));
            for (var i = 0; i < 4; i++) EngineLoop.Step(0.1f);

            Assert.False(called);
            Assert.True(dispatcher.IsDone(id));
            Assert.Equal(new[] { "a0" }, _log);
        }

        [Fact]
        public void PausableJobStallsWhileTheDispatcherIsPaused()
        {
            var dispatcher = Dispatcher();
            dispatcher.IsPaused = true;
            // A pausable job started while the dispatcher is paused does not take even its first
            // step, while the plain job logs r0 at once and r1 on frame one; after unpausing, p0
            // and p1 come on frames two and three.
            dispatcher.RunPausable(Steps("p", 2));
            dispatcher.Run(Steps("r", 2));

            EngineLoop.Step(0.1f);
            dispatcher.IsPaused = false;
            EngineLoop.Step(0.1f);
            EngineLoop.Step(0.1f);

            Assert.Equal(new[] { "r0", "r1", "p0", "p1" }, _log);
        }

        [Fact]
        public void WaitForSecondsTimeDependentCountsOnlyTimeDependantUpdates()
        {
            var manager = new UpdateManager(_time);
            manager.IsPaused = true;
            // The wait counts time only from the manager's time-dependent updates. Five paused
            // frames add nothing, two unpaused frames give 0.2 s, short of 0.25, and the third
            // frame reaches 0.3 and ends the wait.
            var wait = new WaitForSecondsTimeDependent(0.25f, manager);

            for (var i = 0; i < 5; i++) EngineLoop.Step(0.1f);
            Assert.True(wait.keepWaiting);
            manager.IsPaused = false;
            for (var i = 0; i < 2; i++) EngineLoop.Step(0.1f);
            Assert.True(wait.keepWaiting);
            EngineLoop.Step(0.1f);
            Assert.False(wait.keepWaiting);
        }
    }
}
