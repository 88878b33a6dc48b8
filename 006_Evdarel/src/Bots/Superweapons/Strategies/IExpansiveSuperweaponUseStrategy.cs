using Evdarel.Bots.Actions;

namespace Evdarel.Bots.Superweapons.Strategies
{
    /// <summary>
    /// Offers conquests with one superweapon.
    /// </summary>
    public interface IExpansiveSuperweaponUseStrategy : IGeneralSuperweaponUseStrategy<IActionValuePerception>
    {
    }
}
