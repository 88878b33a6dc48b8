/*
 * Installs the generated cooldown bindings, then registers a factory that builds fixed-time
 * cooldown factories from an owner and a time.
 */
using Evdarel.Cooldowns.Generated;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Cooldowns
{
	[UsedImplicitly]
	public sealed class CooldownsInstaller : Installer<CooldownsInstaller>
	{
		public override void InstallBindings()
		{
			Installer<CooldownInstallerBase>.Install(Container);
			Container.BindFactory<int, float, FixedTimeCooldownFactory, FixedTimeCooldownFactory.Provider>();
		}
	}
}
