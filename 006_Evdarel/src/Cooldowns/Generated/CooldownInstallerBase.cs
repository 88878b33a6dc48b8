/*
 * Registers cooldown dependencies with Zenject: a factory that builds CooldownModel from an id and
 * a game action, the presenter factory, and one shared cooldown storage.
 */
#pragma warning disable 162
#pragma warning disable 219
#pragma warning disable 642

using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Cooldowns.Generated
{
    public class CooldownInstallerBase : Installer<CooldownInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, IGameAction, CooldownModel, CooldownFactory>();
            // FromResolve points both interfaces at the CooldownFactory bound above instead of
            // creating separate factory objects.
            Container.Bind<IModelFactory<ICooldown, IGameAction>>().To<CooldownFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<CooldownFactory>().FromResolve();
            Container.BindFactory<CooldownModel, CooldownReactivePresenter, CooldownReactivePresenterFactory>();
            // One storage instance serves every injection of its interfaces and of its concrete
            // type.
            Container.BindInterfacesAndSelfTo<CooldownStorage>().AsSingle();
        }
    }
}
