/*
 * Computes once, in the static constructor, the PreprocessorSymbols this assembly was built with.
 * Each setter is Conditional, so its call stays only when one of its symbols is defined, and it
 * ORs in one flag.
 */
using System.Diagnostics;

namespace Evdarel.PlatformUtils
{
    public static class Preprocessor
    {
        public static readonly PreprocessorSymbols CurrentFlags;

        static Preprocessor()
        {
            SetDevFlag(ref CurrentFlags);
            SetPremiumFlag(ref CurrentFlags);
            SetSteamFlag(ref CurrentFlags);
        }


        /// <summary>
        /// Several Conditional attributes combine as OR: any one of these five symbols keeps the
        /// Dev call.
        /// </summary>
        [Conditional("DEVELOPMENT")]
        [Conditional("DEBUG")]
        [Conditional("BF_DEVELOPMENT")]
        [Conditional("DEVELOPMENT_BUILD")]
        [Conditional("UNITY_EDITOR")]
        private static void SetDevFlag(ref PreprocessorSymbols symbols) => symbols |= PreprocessorSymbols.Dev;


        [Conditional("BF_FREE")]
        private static void SetFreeFlag(ref PreprocessorSymbols symbols) => symbols |= PreprocessorSymbols.Free;


        [Conditional("BF_PREMIUM")]
        private static void SetPremiumFlag(ref PreprocessorSymbols symbols) => symbols |= PreprocessorSymbols.Premium;


        [Conditional("BF_STEAM")]
        private static void SetSteamFlag(ref PreprocessorSymbols symbols) => symbols |= PreprocessorSymbols.Steam;
    }
}
