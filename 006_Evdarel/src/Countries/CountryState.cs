/*
 * States of a country; Free is zero, so it is the default value.
 */
namespace Evdarel.Countries
{
    public enum CountryState
    {
        Free,
        Nation,
        Destroyed,
        DirtyBomb,
        Cobalt
    }
}
