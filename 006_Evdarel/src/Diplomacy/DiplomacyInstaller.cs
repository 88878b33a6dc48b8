/*
 * Registers the diplomacy services in the Zenject container: generated bindings for world
 * diplomacy, treaties and talks, factories for the diplomacy commands, and serialization of treaty
 * properties.
 */
using Evdarel.Diplomacy.Generated;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using Zenject;

namespace Evdarel.Diplomacy
{
	[JetBrains.Annotations.UsedImplicitly]
	public sealed class DiplomacyInstaller : Installer<DiplomacyInstaller>
	{
		public override void InstallBindings()
		{
			WorldDiplomacyInstallerBase.Install(Container);
			TreatyInstallerBase.Install(Container);
			TalksInstallerBase.Install(Container);
			Container.BindFactory<DiplomacyCommand, DiplomacyCommand.Factory>();
			Container.BindFactory<int, NegotiateCommand, NegotiateCommand.Factory>();
			Container.BindFactory<ISuperpower, LeavePactCommand, LeavePactCommand.Factory>();
			Container.Bind<AbortTalksCommand>().AsSingle();
			// NonLazy builds the controller at startup, so its storage subscriptions exist before
			// gameplay adds powers or offenders. Binding its interfaces exposes it as the
			// controller, as the cheats service and as IDisposable.
			Container.BindInterfacesAndSelfTo<DiplomacyController>().AsSingle().NonLazy();
			Container.BindPropertySerializationFactory<TreatyPropertySerializationFactory, ITreaty>();
		}
	}
}
