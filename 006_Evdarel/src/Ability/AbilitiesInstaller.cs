/*
 * Registers ability setup with the Zenject container: the generated base bindings, the factories
 * for commands, load progress and state machines, the scan service, and the AbilitiesController
 * that uses them. In each BindFactory, the Create parameter types come first, then the product,
 * then the factory type.
 */
using Evdarel.Ability.Generated;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public sealed class AbilitiesInstaller: Installer<AbilitiesInstaller>
    {
        public override void InstallBindings()
        {
            // Generated bindings go into the same container before the hand-written ones.
            Installer<AbilityInstallerBase>.Install(Container);
            Container.BindFactory<ISuperpower, FirstStrikeLoadProgress, FirstStrikeLoadProgress.Factory>();
            Container.BindFactory<ISuperpower, FirstStrikeLoadProgressStorage, FirstStrikeLoadProgressStorage.Provider>();
            Container.BindFactory<FirstStrikeCommand, FirstStrikeCommand.Factory>().AsSingle();
            Container.BindFactory<ISuperpower, ScanCommand, ScanCommand.Factory>().AsSingle();
            Container.BindFactory<WeaponType, ISuperpower, string, SuperweaponAbility, SuperweaponAbility.Factory>().AsSingle();
            Container.BindInterfacesAndSelfTo<ScanAbilityService>().AsSingle();
            // NonLazy makes the container build the controller at startup, so its storage
            // subscription exists before any ability set is added.
            Container.BindInterfacesAndSelfTo<AbilitiesController>().AsSingle().NonLazy();
            Container.BindFactory<string, IAbility, IAbilityCooldownFactory, DefaultAbilityStateMachine, DefaultAbilityStateMachine.Factory>();
            Container.BindFactory<IAbility, ISuperweaponController, IAbilityCooldownFactory, string, DefaultSuperweaponStateMachine, DefaultSuperweaponStateMachine.Factory>();
            Container.BindFactory<IAbility, ISuperweaponController, IAbilityCooldownFactory, string, WeaponType, AirplaneStateMachine, AirplaneStateMachine.Factory>();
            Container.BindFactory<IAbility, FirstStrikeLoadProgressStorage, FirstStrikeAbilityStateMachine, FirstStrikeAbilityStateMachine.Factory>();
        }
    }
}
