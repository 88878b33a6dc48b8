using System;
using System.Text;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Zenject;

namespace Ralvevik.MVRP.Model {
    /// <summary>
    /// What the factories of every arity share: the storage their models go to, and the ids.
    /// </summary>
    internal sealed class ModelFactoryCore<TModel> where TModel : IModel {
        private readonly IEntitiesStorage<TModel> _storage;

        public ModelFactoryCore(IEntitiesStorage<TModel> storage) {
            // The storage must be given; it is checked once, here.
            _storage = storage.AssertNotNull();
        }

        /// <summary>
        /// The id a model created without one gets: above every id this factory has seen.
        /// </summary>
        public int NextId { get; private set; } = 1;

        /// <summary>
        /// The id is taken as given, even if already used; only NextId moves. Claiming 7 with
        /// NextId 3 makes it 8, and claiming 2 afterwards leaves it at 8.
        /// </summary>
        public int Claim(int id) {
            NextId = Math.Max(NextId, id + 1);
            return id;
        }

        /// <summary>
        /// Duplicates and presenters are the storage's concern.
        /// </summary>
        public TModel Store(TModel model) {
            _storage.Add(model);
            return model;
        }

        /// <summary>
        /// Reads a model made blank from the buffer, moving index past its bytes. The model is not stored
        /// (the loader adds it); onFinished runs once its storage reports the whole state loaded.
        /// </summary>
        public TModel Load(TModel model, byte[] buffer, ref int index, StringBuilder log, Action<TModel> onFinished) {
            // Reading starts at the caller's index.
            var converter = new ByteArrayConverter(buffer, index);
            ((ISerializableModel) model).ApplyPatch(ulong.MaxValue, converter, log);
            // The index is written back only after the patch applies, so if ApplyPatch throws, the
            // caller's index is unchanged.
            index = converter.Index;
            // With a storage that is not ISerializedStorage, onFinished never runs.
            if (_storage is ISerializedStorage storage) {
                Action finished = null;
                // The handler must be declared null first so the lambda can refer to itself.
                finished = () => {
                    // It unsubscribes before calling back, so onFinished runs once per model even
                    // if the event fires again.
                    storage.DeserializationFinished -= finished;
                    onFinished(model);
                };
                // One subscription per loaded model; all of them fire on the next
                // DeserializationFinished.
                storage.DeserializationFinished += finished;
            }

            return model;
        }
    }

    // ModelFactory<TInterface, TModel, T0 ...>: makes TModel through Zenject from an id and the
    // parameters, and adds it to the storage. Create without an id takes the next free one.
    public class ModelFactory<TInterface, TModel> : PlaceholderFactory<int, TModel>, IModelFactory<TInterface>
        where TInterface : IModel where TModel : TInterface {
        /// <summary>
        /// Each factory has its own core, so NextId counts per factory. Two factories sharing a
        /// storage can hand out the same id.
        /// </summary>
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        /// <summary>
        /// The id is claimed before Zenject builds the model, and the model is stored only once it
        /// is built.
        /// </summary>
        public new virtual TInterface Create(int id) => Core.Store(base.Create(Core.Claim(id)));

        /// <summary>
        /// Create(id) then claims this id, so ids without a caller go 1, 2, 3.
        /// </summary>
        public virtual TInterface Create() => Create(Core.NextId);

        /// <summary>
        /// The id is claimed, so NextId passes loaded ids, but the model is not stored: the loader
        /// adds it.
        /// </summary>
        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id));
    }

    public class ModelFactory<TInterface, TModel, T0> : PlaceholderFactory<int, T0, TModel>, IModelFactory<TInterface, T0>
        where TInterface : IModel where TModel : TInterface {
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        public new virtual TInterface Create(int id, T0 p0) => Core.Store(base.Create(Core.Claim(id), p0));

        public virtual TInterface Create(T0 p0) => Create(Core.NextId, p0);

        /// <summary>
        /// Parameters are left default (null for reference types) for the saved patch to fill, so
        /// the model's constructor must accept them.
        /// </summary>
        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id), default);
    }

    public class ModelFactory<TInterface, TModel, T0, T1> : PlaceholderFactory<int, T0, T1, TModel>, IModelFactory<TInterface, T0, T1>
        where TInterface : IModel where TModel : TInterface {
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        public new virtual TInterface Create(int id, T0 p0, T1 p1) => Core.Store(base.Create(Core.Claim(id), p0, p1));

        public virtual TInterface Create(T0 p0, T1 p1) => Create(Core.NextId, p0, p1);

        /// <summary>
        /// As above: every parameter is default until the patch applies.
        /// </summary>
        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id), default, default);
    }

    public class ModelFactory<TInterface, TModel, T0, T1, T2> : PlaceholderFactory<int, T0, T1, T2, TModel>, IModelFactory<TInterface, T0, T1, T2>
        where TInterface : IModel where TModel : TInterface {
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        public new virtual TInterface Create(int id, T0 p0, T1 p1, T2 p2) => Core.Store(base.Create(Core.Claim(id), p0, p1, p2));

        public virtual TInterface Create(T0 p0, T1 p1, T2 p2) => Create(Core.NextId, p0, p1, p2);

        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id), default, default, default);
    }

    public class ModelFactory<TInterface, TModel, T0, T1, T2, T3> : PlaceholderFactory<int, T0, T1, T2, T3, TModel>, IModelFactory<TInterface, T0, T1, T2, T3>
        where TInterface : IModel where TModel : TInterface {
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        public new virtual TInterface Create(int id, T0 p0, T1 p1, T2 p2, T3 p3) => Core.Store(base.Create(Core.Claim(id), p0, p1, p2, p3));

        public virtual TInterface Create(T0 p0, T1 p1, T2 p2, T3 p3) => Create(Core.NextId, p0, p1, p2, p3);

        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id), default, default, default, default);
    }

    public class ModelFactory<TInterface, TModel, T0, T1, T2, T3, T4> : PlaceholderFactory<int, T0, T1, T2, T3, T4, TModel>, IModelFactory<TInterface, T0, T1, T2, T3, T4>
        where TInterface : IModel where TModel : TInterface {
        public ModelFactory(IEntitiesStorage<TInterface> storage) {
            Core = new ModelFactoryCore<TInterface>(storage);
        }

        private protected ModelFactoryCore<TInterface> Core { get; }

        public new virtual TInterface Create(int id, T0 p0, T1 p1, T2 p2, T3 p3, T4 p4) => Core.Store(base.Create(Core.Claim(id), p0, p1, p2, p3, p4));

        public virtual TInterface Create(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4) => Create(Core.NextId, p0, p1, p2, p3, p4);

        private protected TInterface CreateBlank(int id) => base.Create(Core.Claim(id), default, default, default, default, default);
    }
}
