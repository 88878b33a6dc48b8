/*
 * UniRx helpers. IsTrue and IsFalse turn a bool stream into a Unit signal for only the matching
 * values. OnCompletedWithValue pushes one value and then completes the AsyncSubject.
 */
using System;
using UniRx;

namespace Evdarel.Utilities
{
    public static class ObservableExtensions
    {
        public static IObservable<Unit> IsTrue(this IObservable<bool> source) =>
            source.Where(value => value).Select(_ => Unit.Default);

        public static IObservable<Unit> IsFalse(this IObservable<bool> source) =>
            source.Where(value => value == false).Select(_ => Unit.Default);

        public static void OnCompletedWithValue<T>(this AsyncSubject<T> subject, T value)
        {
            subject.OnNext(value);
            subject.OnCompleted();
        }
    }
}
