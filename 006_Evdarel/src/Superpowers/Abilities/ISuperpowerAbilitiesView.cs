/*
 * View with set-only ability properties, so callers push the four abilities in but can't read them
 * back.
 */
using Ralvevik.MVRP.Attributes;
using Evdarel.Ability;

namespace Evdarel.Superpowers.Abilities
{
    public interface ISuperpowerAbilitiesView
    {
        IAbility FirstStrikeCommand { set; }
        IAbility ScanCommand { set; }
        IAbility Superweapon1Command { set; }
        IAbility Superweapon2Command { set; }
    }
}
