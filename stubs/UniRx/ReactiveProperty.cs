// Stand-in for UniRx's ReactiveProperty family: a value that every new subscriber receives at once and that publishes only real changes.
using System;
using System.Collections.Generic;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _changes = new RxSubjects.Subject<T>();
        private T _value;
        private bool _isDisposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
        }

        protected virtual IEqualityComparer<T> EqualityComparer => EqualityComparer<T>.Default;

        public T Value
        {
            get => _value;
            set
            {
                if (!EqualityComparer.Equals(_value, value))
                    SetValueAndForceNotify(value);
            }
        }

        public bool HasValue => true;

        // After Dispose the value still changes but nobody is told.
        public void SetValueAndForceNotify(T value)
        {
            // UniRx stores the value through an overridable protected SetValue, but this stub
            // assigns the field directly.
            _value = value;
            if (!_isDisposed)
                _changes.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            // The observer is linked before the current value is sent, so a Value set inside that
            // first OnNext reaches it too; UniRx sends the value first and links the observer
            // afterwards.
            var subscription = _changes.Subscribe(observer);
            observer.OnNext(_value);
            return subscription;
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _changes.OnCompleted();
            _changes.Dispose();
        }

        public override string ToString() => _value == null ? "(null)" : _value.ToString();
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }
}
