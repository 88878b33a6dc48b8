/*
 * Binds the shared superweapon action provider base to aggressive strategies and aggressive
 * perceptions, passing the injected strategy array straight to the base constructor.
 */
using Evdarel.Bots.Actions;
using Evdarel.Bots.Superweapons.Strategies;
using JetBrains.Annotations;

namespace Evdarel.Bots.Superweapons.Providers
{
    [UsedImplicitly]
    public sealed class AggressiveSuperweaponActionsProvider : BaseSuperweaponActionsProvider<IAggressiveSuperweaponUseStrategy, IAggressiveActionValuePerception>
    {
        public AggressiveSuperweaponActionsProvider(IAggressiveSuperweaponUseStrategy[] strategies) : base(strategies)
        {
        }
    }
}
