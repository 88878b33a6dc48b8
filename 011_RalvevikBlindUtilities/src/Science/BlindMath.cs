using UnityEngine;

namespace Ralvevik.BlindUtilities.Science
{
    public static class BlindMath
    {
        /// <summary>
        /// Tolerance of ApproximatelyZero; loose enough that a value eased toward a target by
        /// repeated lerps ends up counting as arrived.
        /// </summary>
        private const float ZERO_TOLERANCE = 1e-5f;

        public static bool ApproximatelyZero(this float value) => Mathf.Abs(value) < ZERO_TOLERANCE;

        /// <summary>
        /// Modulo with the sign of the divisor, so Mod(-1, 3) is 2 where -1 % 3 is -1.
        /// </summary>
        public static int Mod(this int value, int divisor)
        {
            var result = value % divisor;
            return result != 0 && (result < 0) != (divisor < 0) ? result + divisor : result;
        }

        public static float Mod(this float value, float divisor)
        {
            var result = value % divisor;
            return result != 0 && (result < 0) != (divisor < 0) ? result + divisor : result;
        }

        /// <summary>
        /// Linear map of value from [fromMin, fromMax] to [toMin, toMax], not clamped.
        /// </summary>
        public static float Map(this float value, float fromMin, float fromMax, float toMin, float toMax) =>
            toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);

        /// <summary>
        /// Where value lies between min (0) and max (1), not clamped.
        /// </summary>
        public static float Map01(this float value, float min, float max) => (value - min) / (max - min);
    }
}
