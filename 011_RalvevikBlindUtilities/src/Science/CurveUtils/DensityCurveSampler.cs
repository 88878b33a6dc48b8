/*
 * Inverts the running integral of a density curve over the range of its keys, so a value in 0..1
 * maps to the curve time at which that fraction of the total area is reached.
 */
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.CurveUtils
{
    public readonly struct DensityCurveSampler
    {
        private readonly Integral _densityIntegral;
        
        private readonly float _min;
        private readonly float _max;

        private const float PRECISION = 0.001f;

        public DensityCurveSampler(AnimationCurve densityCurve, int precision)
        {
            _min = densityCurve.keys[0].time;
            _max = densityCurve.keys[densityCurve.length - 1].time;
            _densityIntegral = new Integral(densityCurve.Evaluate, _min, _max, precision);
        }

        public float Sample(float value)
        {
            // Scales the fraction to an area, then bisects the time range until it is narrower
            // than PRECISION; this relies on the integral rising with time.
            value *= _densityIntegral.Total;
            var minT = _min;
            var maxT = _max;
            while (maxT - minT > PRECISION)
            {
                var middle = (minT + maxT) * 0.5f;
                var intval = _densityIntegral.Evaluate(middle);
                if (intval > value) maxT = middle;
                else if (intval < value) minT = middle;
                else return middle;
            }
            return (minT + maxT) / 2;
        }
    }
}
