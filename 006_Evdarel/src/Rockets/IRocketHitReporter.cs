/*
 * Reports an offender hitting a given position.
 */
using Evdarel.Rockets.Offenders;
using UnityEngine;

namespace Evdarel.Rockets
{
    public interface IRocketHitReporter
    {
        void RocketHit(IOffender offender, Vector3 to);
    }
}
