using System;
using System.Collections.Generic;

namespace Ralvevik.BlindUtilities.DataUtilities
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The declared non-zero values whose bits are all set in value, in ascending order.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(this T value) where T : struct, Enum
        {
            var bits = Convert.ToUInt64(value);
            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                var flagBits = Convert.ToUInt64(flag);
                if (flagBits != 0 && (bits & flagBits) == flagBits)
                {
                    yield return flag;
                }
            }
        }
    }
}
