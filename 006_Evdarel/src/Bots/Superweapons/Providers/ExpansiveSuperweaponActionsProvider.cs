/*
 * Binds the shared weapon-to-strategy routing to expansive superweapon strategies, adding no
 * behaviour of its own.
 */
using JetBrains.Annotations;

namespace Evdarel.Bots.Superweapons.Providers
{
    [UsedImplicitly]
    public sealed class ExpansiveSuperweaponActionsProvider : BaseSuperweaponActionsProvider<Strategies.IExpansiveSuperweaponUseStrategy, Actions.IActionValuePerception>
    {
        public ExpansiveSuperweaponActionsProvider(Strategies.IExpansiveSuperweaponUseStrategy[] strategies) : base(strategies) { }
    }
}
