// Stand-in for UniRx's Scheduler.MainThread: runs work on EngineLoop's main thread; due times count the game's scaled time (Time.time).
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadScheduler : IScheduler
    {
        internal static readonly MainThreadScheduler Instance = new MainThreadScheduler();

        private static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        // Absorbs the rounding of Time.time summed from float deltas.
        private const double Tolerance = 1e-5;

        private readonly List<(double Due, long Order, Action Run)> _timed = new List<(double, long, Action)>();
        private long _order;

        private MainThreadScheduler()
        {
            EngineLoop.FrameStarted += RunDue;
        }

        public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        // Immediate work waits for the loop's next pump (as UniRx queues it for the next Update); timed work for a frame at or after its due time.
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var work = new SingleAssignmentDisposable();
            void Run()
            {
                if (!work.IsDisposed)
                    work.Disposable = action(this, state);
            }
            if (dueTime <= TimeSpan.Zero)
                EngineLoop.Post(Run);
            else
                lock (_timed)
                    _timed.Add((Time.time + dueTime.TotalSeconds, _order++, Run));
            return work;
        }

        private void RunDue()
        {
            List<(double Due, long Order, Action Run)> due;
            lock (_timed)
            {
                if (_timed.Count == 0)
                    return;
                double now = Time.time + Tolerance;
                due = _timed.FindAll(item => item.Due <= now);
                if (due.Count == 0)
                    return;
                _timed.RemoveAll(item => item.Due <= now);
            }
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Order.CompareTo(b.Order));
            foreach (var item in due)
                item.Run();
        }
    }
}
