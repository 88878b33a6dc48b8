/*
 * Immutable value that ties an attacking nation to the world position of its attack and to the
 * static data of the offender it used.
 */
using Evdarel.Nations;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    public readonly struct AttackData
    {
        public readonly INation Attacker;
        public readonly Vector3 AttackPos;
        public readonly OffenderData Offender;

        public AttackData(INation attacker, Vector3 attackPos, OffenderData offender)
        {
            Attacker = attacker;
            AttackPos = attackPos;
            Offender = offender;
        }
    }
}
