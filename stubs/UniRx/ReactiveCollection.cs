// Stand-in for UniRx's ReactiveCollection<T>: a Collection<T> that publishes each add, remove, replace, move, reset and count change.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RxSubjects = System.Reactive.Subjects;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public readonly struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }
        public T Value { get; }
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    public readonly struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }
        public T Value { get; }
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    public readonly struct CollectionReplaceEvent<T>
    {
        public CollectionReplaceEvent(int index, T oldValue, T newValue)
        {
            Index = index;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public int Index { get; }
        public T OldValue { get; }
        public T NewValue { get; }
        public override string ToString() => $"Index:{Index} OldValue:{OldValue} NewValue:{NewValue}";
    }

    public readonly struct CollectionMoveEvent<T>
    {
        public CollectionMoveEvent(int oldIndex, int newIndex, T value)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
            Value = value;
        }

        public int OldIndex { get; }
        public int NewIndex { get; }
        public T Value { get; }
        public override string ToString() => $"OldIndex:{OldIndex} NewIndex:{NewIndex} Value:{Value}";
    }

    public interface IReadOnlyReactiveCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<CollectionMoveEvent<T>> ObserveMove();
        IObservable<Unit> ObserveReset();
        IObservable<int> ObserveCountChanged(bool includeCurrentValue = false);
    }

    public interface IReactiveCollection<T> : IList<T>, IReadOnlyReactiveCollection<T>
    {
        new int Count { get; }
        new T this[int index] { get; set; }
        void Move(int oldIndex, int newIndex);
    }

    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IReactiveCollection<T>, IDisposable
    {
        private readonly RxSubjects.Subject<CollectionAddEvent<T>> _add = new RxSubjects.Subject<CollectionAddEvent<T>>();
        private readonly RxSubjects.Subject<CollectionRemoveEvent<T>> _remove = new RxSubjects.Subject<CollectionRemoveEvent<T>>();
        private readonly RxSubjects.Subject<CollectionReplaceEvent<T>> _replace = new RxSubjects.Subject<CollectionReplaceEvent<T>>();
        private readonly RxSubjects.Subject<CollectionMoveEvent<T>> _move = new RxSubjects.Subject<CollectionMoveEvent<T>>();
        private readonly RxSubjects.Subject<Unit> _reset = new RxSubjects.Subject<Unit>();
        private readonly RxSubjects.Subject<int> _countChanged = new RxSubjects.Subject<int>();
        private bool _isDisposed;

        public ReactiveCollection() { }

        // The initial items are the starting state: nothing is published for them.
        public ReactiveCollection(IEnumerable<T> collection) : base(new List<T>(collection)) { }

        /// <summary>
        /// In UniRx, Move calls a protected virtual MoveItem that a subclass can override; this
        /// stub has no such hook for moves.
        /// </summary>
        public void Move(int oldIndex, int newIndex)
        {
            T item = this[oldIndex];
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, item);
            Publish(_move, new CollectionMoveEvent<T>(oldIndex, newIndex, item));
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Publish(_add, new CollectionAddEvent<T>(index, item));
            Publish(_countChanged, Count);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            Publish(_remove, new CollectionRemoveEvent<T>(index, item));
            Publish(_countChanged, Count);
        }

        protected override void SetItem(int index, T item)
        {
            T old = this[index];
            base.SetItem(index, item);
            Publish(_replace, new CollectionReplaceEvent<T>(index, old, item));
        }

        // Clear raises one Reset, not a Remove per item.
        protected override void ClearItems()
        {
            int countBefore = Count;
            base.ClearItems();
            Publish(_reset, Unit.Default);
            if (countBefore > 0)
                Publish(_countChanged, Count);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => Observe(_add);
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => Observe(_remove);
        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() => Observe(_replace);
        public IObservable<CollectionMoveEvent<T>> ObserveMove() => Observe(_move);
        public IObservable<Unit> ObserveReset() => Observe(_reset);

        /// <summary>
        /// After Dispose this still emits the current count and then completes when
        /// includeCurrentValue is true, whereas UniRx returns an empty sequence once the collection
        /// is disposed.
        /// </summary>
        public IObservable<int> ObserveCountChanged(bool includeCurrentValue = false) =>
            includeCurrentValue ? Rx.Defer(() => Rx.StartWith(Observe(_countChanged), Count)) : Observe(_countChanged);

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _add.OnCompleted();
            _remove.OnCompleted();
            _replace.OnCompleted();
            _move.OnCompleted();
            _reset.OnCompleted();
            _countChanged.OnCompleted();
        }

        private void Publish<TEvent>(RxSubjects.Subject<TEvent> subject, TEvent value)
        {
            if (!_isDisposed)
                subject.OnNext(value);
        }

        // Hides the subject so callers cannot push into it.
        private static IObservable<TEvent> Observe<TEvent>(RxSubjects.Subject<TEvent> subject) => Rx.AsObservable(subject);
    }
}
