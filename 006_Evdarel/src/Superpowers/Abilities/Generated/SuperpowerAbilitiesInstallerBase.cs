//
// This code is auto-generated
//


using Evdarel.Superpowers.Abilities;

namespace Evdarel.Superpowers.Abilities.Generated
{
    public class SuperpowerAbilitiesInstallerBase : Zenject.Installer<SuperpowerAbilitiesInstallerBase>
    {
        public override void InstallBindings()
        {
            // Binds a factory that takes two ints, matching the model's (id, superpowerId)
            // constructors, and produces SuperpowerAbilitiesModel through
            // SuperpowerAbilitiesFactory.
            Container.BindFactory<int, int, SuperpowerAbilitiesModel, SuperpowerAbilitiesFactory>();
						
            // FromResolve makes both interface bindings resolve the factory already bound above
            // instead of constructing another one.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<global::Evdarel.Superpowers.Abilities.ISuperpowerAbilities, System.Int32>>()
                .To<global::Evdarel.Superpowers.Abilities.SuperpowerAbilitiesFactory>()
                .FromResolve();

            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>()
                .To<global::Evdarel.Superpowers.Abilities.SuperpowerAbilitiesFactory>()
                .FromResolve();


            // Each ability model gets its presenter from this factory.
            Container.BindFactory<SuperpowerAbilitiesModel, SuperpowerAbilitiesReactivePresenter, SuperpowerAbilitiesReactivePresenterFactory>();

            // The storage is one shared instance, reachable as itself and through every interface
            // it implements.
            Container.BindInterfacesAndSelfTo<global::Evdarel.Superpowers.Abilities.SuperpowerAbilitiesStorage>()
                .AsSingle();
        }
    }
}
