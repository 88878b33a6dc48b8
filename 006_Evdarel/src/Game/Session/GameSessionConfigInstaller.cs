/*
 * Registers the session config bindings. The generated base bindings go first, then the session
 * controllers are bound as singletons to their interfaces, so Zenject drives their IInitializable
 * and IDisposable calls.
 */
using Evdarel.Game.Session.Generated;
using Evdarel.Game.WindowControllers;
using Evdarel.UiImplementation.Windows;
using Zenject;

namespace Evdarel.Game.Session
{
	public sealed class GameSessionConfigInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			GameSessionConfigInstallerBase.Install(Container);
			Container.BindInterfacesAndSelfTo<GameSessionConfigController>()
				.AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<SuperpowerSelectionController>()
				.AsSingle().NonLazy();
			// Without NonLazy, this display info is created only when something first requests it.
			Container.BindInterfacesAndSelfTo<SuperpowerSelectionDisplayInfo>()
				.AsSingle();
			Container.BindInterfacesAndSelfTo<SuperweaponSelectionController>() 
				.AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<MainMenuController>()
				.AsSingle().NonLazy();
		}
	}
}
