using System;
using System.Collections.Generic;
using UniRx;

namespace Ralvevik.MVRP.Model {
    /// <summary>
    /// A model's data stream; Model.RegisterDataStreams finds the fields of this type.
    /// </summary>
    public abstract class Property {
        /// <summary>
        /// The stream with its values boxed, for callers that do not name the value type.
        /// </summary>
        public abstract IObservable<object> Stream { get; }
    }

    /// <summary>
    /// One value; subscribers get the current value first, then every change.
    /// </summary>
    public class SingleProperty<T> : Property, IObservable<T> {
        private readonly ReactiveProperty<T> _value;

        public SingleProperty(T value = default) {
            _value = new ReactiveProperty<T>(value);
        }

        public T Value {
            get => _value.Value;
            set => _value.Value = value;
        }

        public override IObservable<object> Stream => _value.Select(v => (object) v);

        public IDisposable Subscribe(IObserver<T> observer) => _value.Subscribe(observer);
    }

    /// <summary>
    /// A reference to another model; it becomes null when the referenced model is disposed.
    /// </summary>
    public class SingleModelProperty<T> : SingleProperty<T> where T : IModel {
        private T _watched;

        public SingleModelProperty(T value = default) : base(value) {
            this.Subscribe(Watch);
        }

        private void Watch(T model) {
            if (_watched != null) {
                _watched.Disposing -= OnDisposing;
            }

            _watched = model;
            if (model != null) {
                model.Disposing += OnDisposing;
            }
        }

        private void OnDisposing(IModel model) {
            if (ReferenceEquals(Value, model)) {
                Value = default;
            }
        }

        /// <summary>
        /// Adds the referenced model, if any, to the models disposed along with the owner.
        /// </summary>
        public void AddDisposableToAll(List<IModel> entities) {
            if (Value != null && !entities.Contains(Value)) {
                entities.Add(Value);
            }
        }
    }

    public class CollectionProperty<T> : Property {
        public CollectionProperty(IEnumerable<T> items = null) {
            Collection = items == null ? new ReactiveCollection<T>() : new ReactiveCollection<T>(items);
        }

        /// <summary>
        /// Keeps the given collection, so its subscribers stay, and brings it in line with items:
        /// changed slots are replaced, extra ones added or removed at the end.
        /// </summary>
        public CollectionProperty(ReactiveCollection<T> collection, IEnumerable<T> items) {
            Collection = collection;
            if (ReferenceEquals(collection, items)) {
                return;
            }

            var values = items == null ? new List<T>() : new List<T>(items);
            for (var i = 0; i < values.Count; i++) {
                if (i >= collection.Count) {
                    collection.Add(values[i]);
                } else if (!EqualityComparer<T>.Default.Equals(collection[i], values[i])) {
                    collection[i] = values[i];
                }
            }

            while (collection.Count > values.Count) {
                collection.RemoveAt(collection.Count - 1);
            }
        }

        public ReactiveCollection<T> Collection { get; }

        public override IObservable<object> Stream => Collection.ObserveCountChanged(true).Select(_ => (object) Collection);
    }

    /// <summary>
    /// A collection of model references. A disposed model stays in it until its owner removes it.
    /// </summary>
    public class ModelCollectionProperty<T> : CollectionProperty<T> where T : IModel {
        public ModelCollectionProperty(IEnumerable<T> items = null) : base(items) { }

        public ModelCollectionProperty(ReactiveCollection<T> collection, IEnumerable<T> items) : base(collection, items) { }
    }
}
