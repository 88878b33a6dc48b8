using System;
using System.Text;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Ralvevik.MVRP.Serialization {
    // A ModelFactory that also loads its models from saved bytes: the model is made with default
    // parameters, then its patch is applied.
    public class SerializableModelFactory<TInterface, TModel> : ModelFactory<TInterface, TModel>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        /// <summary>
        /// The interface type, not TModel; it is the type a loader looks the factory up by.
        /// </summary>
        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// The id is claimed, so models created afterwards get ids above the saved ones. The model
        /// is not stored here. NotifyDeserializationFinished runs only when the storage is an
        /// ISerializedStorage, once it raises DeserializationFinished.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        /// <summary>
        /// Entry point for loaders that only know the non-generic factory interface.
        /// </summary>
        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        /// <summary>
        /// Hook for subclasses, run once per loaded model after the whole state is in. Other models
        /// are present by then.
        /// </summary>
        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }

    public class SerializableModelFactory<TInterface, TModel, T0> : ModelFactory<TInterface, TModel, T0>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// Same loading as the parameterless form; T0 stays default until the patch.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }

    public class SerializableModelFactory<TInterface, TModel, T0, T1> : ModelFactory<TInterface, TModel, T0, T1>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// Same loading as above; both parameters start default.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }

    public class SerializableModelFactory<TInterface, TModel, T0, T1, T2> : ModelFactory<TInterface, TModel, T0, T1, T2>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// Same loading as above; all three parameters start default.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }

    public class SerializableModelFactory<TInterface, TModel, T0, T1, T2, T3> : ModelFactory<TInterface, TModel, T0, T1, T2, T3>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// Same loading as above; all four parameters start default.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }

    public class SerializableModelFactory<TInterface, TModel, T0, T1, T2, T3, T4> : ModelFactory<TInterface, TModel, T0, T1, T2, T3, T4>, ISerializableModelFactory<TInterface>
        where TInterface : ISerializableModel where TModel : TInterface {
        public SerializableModelFactory(IEntitiesStorage<TInterface> storage) : base(storage) { }

        public Type ModelType => typeof(TInterface);

        /// <summary>
        /// Same loading as above; all five parameters start default.
        /// </summary>
        public TInterface Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Core.Load(CreateBlank(id), buffer, ref index, log, NotifyDeserializationFinished);

        ISerializableModel ISerializableModelFactory.Create(int id, byte[] buffer, ref int index, StringBuilder log) =>
            Create(id, buffer, ref index, log);

        public virtual void NotifyDeserializationFinished(TInterface model) { }
    }
}
