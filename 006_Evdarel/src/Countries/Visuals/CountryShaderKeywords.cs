/*
 * Shader keyword strings for country visuals. Each value equals its constant name except
 * FIRST_STRIKE_DOTS, whose value is FS_DOTS, so any text search must use the value.
 */
namespace Evdarel.Countries.Visuals
{
    public static class CountryShaderKeywords
    {
        public const string FIRST_STRIKE_DOTS = "FS_DOTS";
        public const string FOG_OF_WAR        = "FOG_OF_WAR";
        public const string NATION_SELECTED   = "NATION_SELECTED";
        public const string DESTROYED         = "DESTROYED";
        public const string DIRTY_BOMB        = "DIRTY_BOMB";
        public const string COBALT            = "COBALT";
        public const string CAPITAL           = "CAPITAL";
    }
}
