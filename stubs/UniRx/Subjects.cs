// Stand-in for UniRx's Subject<T>, BehaviorSubject<T> and AsyncSubject<T>: thin forwarders to System.Reactive's sealed subjects.
using System;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public abstract class ForwardingSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private protected readonly RxSubjects.SubjectBase<T> Inner;

        private protected ForwardingSubject(RxSubjects.SubjectBase<T> inner)
        {
            Inner = inner;
        }

        public bool HasObservers => Inner.HasObservers;
        public bool IsDisposed => Inner.IsDisposed;

        public void OnNext(T value) => Inner.OnNext(value);
        public void OnError(Exception error) => Inner.OnError(error);
        public void OnCompleted() => Inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => Inner.Subscribe(observer);
        public void Dispose() => Inner.Dispose();
    }

    public sealed class Subject<T> : ForwardingSubject<T>
    {
        public Subject() : base(new RxSubjects.Subject<T>()) { }
    }

    public sealed class BehaviorSubject<T> : ForwardingSubject<T>
    {
        public BehaviorSubject(T defaultValue) : base(new RxSubjects.BehaviorSubject<T>(defaultValue)) { }

        public T Value => ((RxSubjects.BehaviorSubject<T>)Inner).Value;
    }

    public sealed class AsyncSubject<T> : ForwardingSubject<T>
    {
        public AsyncSubject() : base(new RxSubjects.AsyncSubject<T>()) { }

        /// <summary>
        /// UniRx's AsyncSubject also exposes Value for the final result, but this stub exposes only
        /// IsCompleted.
        /// </summary>
        public bool IsCompleted => ((RxSubjects.AsyncSubject<T>)Inner).IsCompleted;
    }
}
