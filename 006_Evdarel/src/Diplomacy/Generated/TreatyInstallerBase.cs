/*
 * Registers the treaty model's bindings: its factory, the model-factory and serializable-factory
 * interfaces, its presenter factory and a single storage.
 */
using System.Collections.Generic;
using Evdarel.Superpowers;
using Zenject;

namespace Evdarel.Diplomacy.Generated
{
    public class TreatyInstallerBase : Installer<TreatyInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, IList<ISuperpower>, TreatyModel, TreatyFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ITreaty, IList<ISuperpower>>>().To<TreatyFactory>().FromResolve();
            // Adds this factory to the ISerializableModelFactory contract, which other model
            // installers bind too; both interfaces resolve to the same factory instance.
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<TreatyFactory>().FromResolve();
            Container.BindFactory<TreatyModel, TreatyReactivePresenter, TreatyReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<TreatyStorage>().AsSingle();
        }
    }
}
