/*
 * An entity storage that also exposes a single Value model.
 */
using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Storage {
    public interface ISingletonStorage<TModel> : IEntitiesStorage<TModel> where TModel : IModel {
        TModel Value { get; }
    }
}
