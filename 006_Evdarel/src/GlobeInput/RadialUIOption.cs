/*
 * String names of the radial menu options, each equal to its own field name. Match tells whether a
 * string is one of these eight.
 */
namespace Evdarel.GlobeInput
{
    public static class RadialUIOption
    {
        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so "attack" or null returns false.
        /// </summary>
        public static bool Match(string query) =>
            query == Attack
            || query == Expand
            || query == BuildCruise
            || query == BuildIRBM
            || query == BuildICBM
            || query == Deconstruct
            || query == Research
            || query == Defend;

        public static readonly string Attack        = nameof(Attack);
        public static readonly string Expand        = nameof(Expand);
        public static readonly string BuildCruise   = nameof(BuildCruise);
        public static readonly string BuildIRBM     = nameof(BuildIRBM);
        public static readonly string BuildICBM     = nameof(BuildICBM);
        public static readonly string Deconstruct   = nameof(Deconstruct);
        public static readonly string Research      = nameof(Research);
        public static readonly string Defend        = nameof(Defend);
    }
}
