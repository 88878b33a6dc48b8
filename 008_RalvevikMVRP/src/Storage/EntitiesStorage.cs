using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;

namespace Ralvevik.MVRP.Storage {
    /// <summary>
    /// Holds the models of one kind. An added model gets its presenter, then Added is raised; a disposed
    /// model is removed. While SuppressNotifications is set both wait, and are caught up, in order,
    /// when it is cleared.
    /// </summary>
    public class EntitiesStorage<TInterface, TModel, TPresenter> : IEntitiesStorage<TInterface>
        where TInterface : class, IModel where TModel : class, TInterface where TPresenter : ReactivePresenter<TModel> {
        // Models is this list too: its type argument names the storage's model interface.
        private readonly List<TInterface> _entities = new List<TInterface>();
        /// <summary>
        /// Queued notifications in order: Added true for an add, false for a removal.
        /// </summary>
        private readonly List<(TInterface Model, bool Added)> _pending = new List<(TInterface, bool)>();
        private readonly ReactivePresenterFactory<TModel, TPresenter> _presenterFactory;
        private bool _suppressNotifications;

        public EntitiesStorage(ReactivePresenterFactory<TModel, TPresenter> presenterFactory) {
            _presenterFactory = presenterFactory.AssertNotNull();
        }

        public event Action<TInterface> Added;
        public event Action<TInterface> Removed;

        /// <summary>
        /// Raised by NotifySerializationFinished once a saved state is loaded; a serialized storage's part.
        /// </summary>
        public event Action DeserializationFinished;

        public IReadOnlyList<TInterface> Entities => _entities;
        /// <summary>
        /// The class constraint on TInterface lets the list convert covariantly to IModel.
        /// </summary>
        public IReadOnlyList<IModel> Models => _entities;

        public bool SuppressNotifications {
            get => _suppressNotifications;
            set {
                _suppressNotifications = value;
                // The flag is re-read every turn. A handler that sets suppression again stops the
                // catch-up, and the rest stays queued.
                while (!_suppressNotifications && _pending.Count > 0) {
                    var (model, added) = _pending[0];
                    // Dequeued before notifying, so a re-entrant catch-up never sees the same
                    // entry twice.
                    _pending.RemoveAt(0);
                    Notify(model, added);
                }
            }
        }

        public virtual void Add(TInterface model) {
            // Null and already-held models are ignored. Contains is a linear search.
            if (model == null || _entities.Contains(model)) {
                return;
            }

            _entities.Add(model);
            // Subscribed before notifying, so disposing the model inside an Added handler still
            // removes it.
            model.Disposing += OnModelDisposing;
            Notify(model, true);
        }

        public void Remove(TInterface model) {
            // A model this storage does not hold raises no Removed.
            if (model == null || !_entities.Remove(model)) {
                return;
            }

            model.Disposing -= OnModelDisposing;
            Notify(model, false);
        }

        /// <summary>
        /// A model of another type throws InvalidCastException; null passes the cast and is
        /// ignored.
        /// </summary>
        void IStorage.Add(IModel model) => Add((TInterface) model);
        void IStorage.Remove(IModel model) => Remove((TInterface) model);

        public void NotifySerializationFinished() => DeserializationFinished?.Invoke();

        /// <summary>
        /// Disposes the models still held, without notifications.
        /// </summary>
        public void Dispose() {
            // The field is set, not the property, so nothing queued is flushed. Removals caused by
            // the disposals below are queued again, and are announced only if
            // SuppressNotifications is cleared later.
            _suppressNotifications = true;
            _pending.Clear();
            // A copy is iterated because each Disposing removes its model from _entities.
            foreach (var model in _entities.ToArray()) {
                model.Dispose();
            }

            // Also drops models whose Dispose raised no Disposing.
            _entities.Clear();
        }

        private void Notify(TInterface model, bool added) {
            if (_suppressNotifications) {
                // A model added and removed while suppressed is never announced.
                if (added || !_pending.Remove((model, true))) {
                    _pending.Add((model, added));
                }

                return;
            }

            if (!added) {
                Removed?.Invoke(model);
            } else if (_entities.Contains(model)) {
                // Only models of the concrete TModel get a presenter. Other TInterface
                // implementations are announced without one.
                if (model is TModel typed) {
                    // The presenter is created, and so bound, before Added listeners run.
                    _presenterFactory.Create(typed);
                }

                Added?.Invoke(model);
            }
        }

        /// <summary>
        /// Only subscribed on models added as TInterface, so the cast holds.
        /// </summary>
        private void OnModelDisposing(IModel model) => Remove((TInterface) model);
    }

    public class SingletonEntityStorage<TInterface, TModel, TPresenter> : EntitiesStorage<TInterface, TModel, TPresenter>, ISingletonStorage<TInterface>
        where TInterface : class, IModel where TModel : class, TInterface where TPresenter : ReactivePresenter<TModel> {
        public SingletonEntityStorage(ReactivePresenterFactory<TModel, TPresenter> presenterFactory) : base(presenterFactory) { }

        /// <summary>
        /// Default while empty.
        /// </summary>
        public TInterface Value => Entities.Count > 0 ? Entities[0] : default;

        public override void Add(TInterface model) {
            // Re-adding the held model reaches the base and is ignored. Null while one is held
            // throws; null while empty is ignored.
            if (Entities.Count > 0 && !Equals(Entities[0], model)) {
                throw new InvalidOperationException($"{GetType().Name} already holds a {typeof(TInterface).Name}.");
            }

            base.Add(model);
        }
    }

    public interface ISerializedEntitiesStorage<TEntity> : IEntitiesStorage<TEntity>, ISerializedStorage where TEntity : IModel { }

    public static class StorageExtensions {
        /// <summary>
        /// The first match in storage order, or default when none matches.
        /// </summary>
        public static TEntity FirstOrDefault<TEntity>(this IEntitiesStorage<TEntity> storage, Func<TEntity, bool> predicate)
            where TEntity : IModel {
            var entities = storage.Entities;
            for (var i = 0; i < entities.Count; i++) {
                if (predicate(entities[i])) {
                    return entities[i];
                }
            }

            return default;
        }

        /// <summary>
        /// Clears result, then fills it with the models matching predicate.
        /// </summary>
        public static void WhereNonAlloc<TEntity>(this IEntitiesStorage<TEntity> storage, Func<TEntity, bool> predicate, ICollection<TEntity> result)
            where TEntity : IModel {
            // Cleared even when nothing matches.
            result.Clear();
            var entities = storage.Entities;
            for (var i = 0; i < entities.Count; i++) {
                if (predicate(entities[i])) {
                    result.Add(entities[i]);
                }
            }
        }
    }
}
