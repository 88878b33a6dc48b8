/*
 * Declares the factory that builds storm models from an area of effect, along with the storage
 * that holds those models and creates a presenter for each one.
 */
using Evdarel.Rockets.AreaOfEffect;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Superweapons.KaliStorm
{
public class KaliStormFactory : SerializableModelFactory<IKaliStorm, KaliStormModel, IAreaOfEffect>
{
    public KaliStormFactory(IEntitiesStorage<IKaliStorm> storage) : base(storage) { }
}

public class KaliStormStorage : SerializedEntitiesStorage<IKaliStorm, KaliStormModel, KaliStormReactivePresenter>
{
    public KaliStormStorage(KaliStormReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
}
}
