/*
 * Faction names as string constants, each equal to its identifier.
 */
namespace Evdarel.Data 
{
    public static class Faction
    {
        public const string NONE  = "NONE";
        public const string WAR   = "WAR";
        public const string PEACE = "PEACE";
    }
}
