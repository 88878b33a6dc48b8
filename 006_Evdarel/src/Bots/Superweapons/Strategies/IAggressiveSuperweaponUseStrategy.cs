using Evdarel.Bots.Actions;

namespace Evdarel.Bots.Superweapons.Strategies
{
    /// <summary>
    /// Offers attacks with one superweapon.
    /// </summary>
    public interface IAggressiveSuperweaponUseStrategy : IGeneralSuperweaponUseStrategy<IAggressiveActionValuePerception>
    {
    }
}
