/*
 * Settable immortality switch for countries, used by cheats.
 */
namespace Evdarel.Countries
{
    public interface ICountryCheats
    {
        bool Immortal { get; set; }
    }
}
