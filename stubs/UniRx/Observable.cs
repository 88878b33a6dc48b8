// Stand-in for UniRx's Observable: factories and operators, handed on to System.Reactive where it does the same work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public static class Observable
    {
        // Factories.
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);
        public static IObservable<T> Empty<T>() => Rx.Empty<T>();
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);
        public static IObservable<T> Never<T>() => Rx.Never<T>();
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);

        // Each subscription adds its own handler and removes it on dispose.
        public static IObservable<T> FromEvent<T>(Action<Action<T>> addHandler, Action<Action<T>> removeHandler) =>
            Rx.Create<T>(observer =>
            {
                Action<T> handler = observer.OnNext;
                addHandler(handler);
                return Disposable.Create(() => removeHandler(handler));
            });

        public static IObservable<Unit> FromEvent(Action<Action> addHandler, Action<Action> removeHandler) =>
            Rx.Create<Unit>(observer =>
            {
                Action handler = () => observer.OnNext(Unit.Default);
                addHandler(handler);
                return Disposable.Create(() => removeHandler(handler));
            });

        // Time runs on the game's scaled clock, so a paused game holds its timers.
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, MainThreadScheduler.Instance);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, MainThreadScheduler.Instance);

        // Operators.
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector) =>
            Rx.SelectMany(source, selector);

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) =>
            Rx.Merge(new[] { first }.Concat(seconds));

        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources) => Rx.CombineLatest(sources);

        public static IObservable<TResult> CombineLatest<T1, T2, TResult>(this IObservable<T1> first, IObservable<T2> second,
            Func<T1, T2, TResult> resultSelector) => Rx.CombineLatest(first, second, resultSelector);

        public static IObservable<TResult> CombineLatest<T1, T2, T3, TResult>(this IObservable<T1> first, IObservable<T2> second,
            IObservable<T3> third, Func<T1, T2, T3, TResult> resultSelector) => Rx.CombineLatest(first, second, third, resultSelector);

        public static IObservable<TResult> Zip<T1, T2, TResult>(this IObservable<T1> first, IObservable<T2> second,
            Func<T1, T2, TResult> resultSelector) => Rx.Zip(first, second, resultSelector);

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, value);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, MainThreadScheduler.Instance);

        // UniRx's First is an observable of the first value, not Rx's blocking First.
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);

        public static IObservable<T> ToObservable<T>(this Task<T> task) => TaskObservableExtensions.ToObservable(task);

        // `await observable`: the last value once it completes; continues on the awaiting SynchronizationContext.
        public static RxSubjects.AsyncSubject<T> GetAwaiter<T>(this IObservable<T> source) => Rx.GetAwaiter(source);

        // Every source's last value (default if it had none) once all complete; no sources give an empty array at once.
        public static IObservable<T[]> WhenAll<T>(this IEnumerable<IObservable<T>> sources) =>
            Rx.Defer(() =>
            {
                var lasts = sources.Select(source => Rx.LastOrDefaultAsync(source)).ToList();
                return lasts.Count == 0 ? Rx.Return(Array.Empty<T>()) : Rx.Select(Rx.Zip(lasts), values => values.ToArray());
            });

        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources) =>
            Rx.Select(WhenAll<Unit>(sources), _ => Unit.Default);

        // Every notification is queued for the main thread's next pump, even when it comes from the main thread; all that
        // are queued by then arrive in that pump (Rx's ObserveOn would hand out one per pump).
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) =>
            Rx.Create<T>(observer =>
            {
                var cancel = new System.Reactive.Disposables.BooleanDisposable();
                void Post(Action deliver) => EngineLoop.Post(() =>
                {
                    if (!cancel.IsDisposed)
                        deliver();
                });
                var subscription = source.Subscribe(
                    value => Post(() => observer.OnNext(value)),
                    error => Post(() => observer.OnError(error)),
                    () => Post(observer.OnCompleted));
                return new CompositeDisposable(subscription, cancel);
            });

        // Passes the latest value once frameCount frames have begun without a newer one; completion flushes it.
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.Create<T>(observer =>
            {
                var gate = new object();
                T latest = default;
                bool pending = false;
                int framesLeft = 0;
                void OnFrame()
                {
                    T value;
                    lock (gate)
                    {
                        if (!pending || --framesLeft > 0)
                            return;
                        pending = false;
                        value = latest;
                    }
                    observer.OnNext(value);
                }
                EngineLoop.FrameStarted += OnFrame;
                var subscription = source.Subscribe(
                    value =>
                    {
                        lock (gate)
                        {
                            latest = value;
                            pending = true;
                            framesLeft = frameCount;
                        }
                    },
                    observer.OnError,
                    () =>
                    {
                        EngineLoop.FrameStarted -= OnFrame;
                        bool flush;
                        lock (gate)
                            flush = pending;
                        if (flush)
                            observer.OnNext(latest);
                        observer.OnCompleted();
                    });
                return Disposable.Create(() =>
                {
                    EngineLoop.FrameStarted -= OnFrame;
                    subscription.Dispose();
                });
            });
    }

    // UniRx's Subscribe overloads, for files that import UniRx but not System. Where System.ObservableExtensions is in
    // scope too, its identical overload wins the tie, since these need a default argument filled in: no ambiguity.
    public static class ObservableExtensions
    {
        public readonly struct SubscribeFallback { }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, SubscribeFallback _ = default) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError,
            SubscribeFallback _ = default) => System.ObservableExtensions.Subscribe(source, onNext, onError);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted,
            SubscribeFallback _ = default) => System.ObservableExtensions.Subscribe(source, onNext, onCompleted);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError,
            Action onCompleted, SubscribeFallback _ = default) => System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
    }
}
