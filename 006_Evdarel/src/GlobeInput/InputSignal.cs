/*
 * Immutable pair of the GameObject an input hit and the position of that input.
 */
using UnityEngine;

namespace Evdarel.GlobeInput
{
    public readonly struct InputSignal
    {
        public readonly GameObject Object;
        public readonly Vector3          Position;

        public InputSignal(GameObject o, Vector3 position)
        {
            Object = o;
            Position = position;
        }
    }
}
