/*
 * A Zenject scene installer whose InstallBindings adds no bindings.
 */
using Zenject;

namespace Evdarel.Development.Cheats
{
	public sealed class MainMenuCheatsInstaller : MonoInstaller<MainMenuCheatsInstaller>
	{
		public override void InstallBindings()
		{
		}
	}
}
