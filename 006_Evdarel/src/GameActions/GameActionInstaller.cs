/*
 * Registers the game action bindings in the Zenject container: the generated base bindings, both
 * controllers as single instances exposed through their interfaces, and the property serialization
 * factory for game actions.
 */
using Evdarel.GameActions.Generated;
using Evdarel.Serialization;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.GameActions
{
	[UsedImplicitly]
	public sealed class GameActionInstaller : Installer<GameActionInstaller>
	{
		public override void InstallBindings()
		{
			GameActionInstallerBase.Install(Container);

			Container.BindInterfacesAndSelfTo<GameActionCompositeController>()
				.AsSingle();

			Container.BindInterfacesAndSelfTo<GameActionsController>()
				.AsSingle();

			Container.BindPropertySerializationFactory<GameActionPropertySerializationFactory, IGameAction>();
		}
	}
}
