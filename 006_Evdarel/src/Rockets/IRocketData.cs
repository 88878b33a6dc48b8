/*
 * Rocket data exposing only its weapon type.
 */
using Ralvevik.MVRP.Attributes;

namespace Evdarel.Rockets
{
    public interface IRocketData
    {
        WeaponType Type { get; }
    }
}
