/*
 * Registers the superpower services with Zenject: the generated superpower and ability bindings, a
 * single SuperpowersController bound to itself and its interfaces, and property serialization
 * factories for superpowers, their ability sets and single abilities.
 */
using Ralvevik.MVRP.Model;
using Evdarel.Diplomacy;
using Evdarel.Research;
using Zenject;
using Evdarel.Serialization;
using Evdarel.Superpowers.Abilities;
using Evdarel.Superpowers.Abilities.Generated;
using Evdarel.Superpowers.Generated;
using JetBrains.Annotations;

namespace Evdarel.Superpowers
{
	[UsedImplicitly]
	public class SuperpowerInstaller : Installer<SuperpowerInstaller>
	{
		public override void InstallBindings()
		{
			SuperpowerInstallerBase.Install(Container);
			SuperpowerAbilitiesInstallerBase.Install(Container);
			
			// Because IDisposable is among the bound interfaces, Zenject disposes the controller
			// when the container is torn down.
			Container.BindInterfacesAndSelfTo<SuperpowersController>().AsSingle();
			
			Container.BindPropertySerializationFactory<SuperpowerAbilitiesPropertySerializationFactory, ISuperpowerAbilities>();
			Container.BindPropertySerializationFactory<SuperpowersPropertySerializationFactory, ISuperpower>();
			Container.BindPropertySerializationFactory<AbilityPropertySerializationFactory, Ability.IAbility>();
		}
	}
}
