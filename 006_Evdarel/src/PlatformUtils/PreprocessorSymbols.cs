/*
 * Build variant flags, one bit each, so Dev combined with Premium is 5.
 */
using System;

namespace Evdarel.PlatformUtils
{
    [Flags]
    public enum PreprocessorSymbols
    {
        None = 0,
        Dev = 1 << 0,
        Free = 1 << 1,
        Premium = 1 << 2,
        Steam = 1 << 3,
    }
}
