/*
 * Builds nation fire models from a nation through the shared serializable model factory, handing
 * the injected fire storage to its base.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.Nations;

namespace Evdarel.Superweapons.NationFire
{
    public class NationFireFactory : SerializableModelFactory<INationFire, NationFireModel, INation>
    {
        public NationFireFactory(IEntitiesStorage<INationFire> storage) 
            : base(storage) { }
    }
}
