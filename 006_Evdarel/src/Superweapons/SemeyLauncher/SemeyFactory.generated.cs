/*
 * Factory that builds SemeyModel entities from SemeyData and passes the ISemey entity storage it
 * is given on to its base class.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public class SemeyFactory : SerializableModelFactory<ISemey, SemeyModel, SemeyData>
    {
        public SemeyFactory(IEntitiesStorage<ISemey> storage) : base(storage)
        {
        }
    }
}
