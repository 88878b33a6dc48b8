using System;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.CurveUtils
{
    /// <summary>
    /// Running integral of a function from min, tabulated with the trapezoid rule over precision
    /// equal steps; Evaluate interpolates the table linearly and clamps outside [min, max].
    /// </summary>
    public sealed class Integral
    {
        private readonly float[] _values;
        private readonly float _min;
        private readonly float _step;

        public float Total => _values[_values.Length - 1];

        public Integral(Func<float, float> function, float min, float max, int precision)
        {
            precision = Mathf.Max(1, precision);
            _min = min;
            _step = (max - min) / precision;
            _values = new float[precision + 1];
            var previous = function(min);
            for (var i = 1; i <= precision; i++)
            {
                var current = function(min + i * _step);
                _values[i] = _values[i - 1] + (previous + current) * 0.5f * _step;
                previous = current;
            }
        }

        public float Evaluate(float x)
        {
            if (_step <= 0) return 0;
            var position = Mathf.Clamp((x - _min) / _step, 0, _values.Length - 1);
            var index = Mathf.Min((int)position, _values.Length - 2);
            return Mathf.Lerp(_values[index], _values[index + 1], position - index);
        }
    }
}
