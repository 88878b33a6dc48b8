using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;

namespace Ralvevik.MVRP.Serialization {
    // The storages a saved game is written from and loaded into (see EntitiesStorage for the loading part).
    public class SerializedEntitiesStorage<TInterface, TModel, TPresenter> : EntitiesStorage<TInterface, TModel, TPresenter>, ISerializedEntitiesStorage<TInterface>
        where TInterface : class, ISerializableModel where TModel : class, TInterface where TPresenter : ReactivePresenter<TModel> {
        public SerializedEntitiesStorage(ReactivePresenterFactory<TModel, TPresenter> presenterFactory) : base(presenterFactory) { }
    }

    public class SerializedSingletonEntityStorage<TInterface, TModel, TPresenter> : SingletonEntityStorage<TInterface, TModel, TPresenter>, ISerializedEntitiesStorage<TInterface>
        where TInterface : class, ISerializableModel where TModel : class, TInterface where TPresenter : ReactivePresenter<TModel> {
        public SerializedSingletonEntityStorage(ReactivePresenterFactory<TModel, TPresenter> presenterFactory) : base(presenterFactory) { }
    }

    public static class Serializer {
        /// <summary>
        /// Writes the model's id, then its full patch; a loader reads the id and hands the rest to the
        /// model's factory.
        /// </summary>
        public static void Serialize(ISerializableModel model, System.Collections.Generic.List<byte> buffer, System.Text.StringBuilder log) {
            buffer.AddRange(System.BitConverter.GetBytes(model.Id));
            log?.Append("  ").Append(model.Id).Append(". ");
            buffer.AddRange(model.GetPatchByMask(ulong.MaxValue, log));
            log?.AppendLine();
        }
    }
}
