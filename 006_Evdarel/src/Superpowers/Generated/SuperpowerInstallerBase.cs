//
// This code is auto-generated
//

using Evdarel.Superpowers;
using Evdarel.Rockets;
using System.Collections.Generic;

namespace Evdarel.Superpowers.Generated
{
    public class SuperpowerInstallerBase : Zenject.Installer<SuperpowerInstallerBase>
    {
        public override void InstallBindings()
        {
            // Binds a factory that takes an id, the superpower's data and a list of weapon types,
            // and produces SuperpowerModel through SuperpowerFactory.
            Container.BindFactory<int, ISuperpowerData, IList<WeaponType>, SuperpowerModel, SuperpowerFactory>();

            // The model-factory and serializable-factory interfaces both resolve to the factory
            // bound above rather than to new instances.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<global::Evdarel.Superpowers.ISuperpower, global::Evdarel.Superpowers.ISuperpowerData, System.Collections.Generic.IList<global::Evdarel.Rockets.WeaponType>>>()
                .To<global::Evdarel.Superpowers.SuperpowerFactory>()
                .FromResolve();

            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>()
                .To<global::Evdarel.Superpowers.SuperpowerFactory>()
                .FromResolve();

            // Each superpower model gets its presenter from this factory.
            Container.BindFactory<SuperpowerModel, SuperpowerReactivePresenter, SuperpowerReactivePresenterFactory>();

            // One shared storage instance, reachable through itself and all of its interfaces.
            Container.BindInterfacesAndSelfTo<global::Evdarel.Superpowers.SuperpowerStorage>()
                .AsSingle();
        }
    }
}
