/*
 * Creates Iron Dome models from a SAM count and an area of effect, using the Iron Dome storage
 * given to the base factory.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.Rockets.AreaOfEffect;

namespace Evdarel.Superweapons.IronDome
{
    public class IronDomeFactory : SerializableModelFactory<IIronDome, IronDomeModel, int, IAreaOfEffect>
    {
        public IronDomeFactory(IEntitiesStorage<IIronDome> storage) : base(storage)
        {
        }
    }
}
