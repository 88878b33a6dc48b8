/*
 * Groups one superpower with a growable list of attacks; the list starts empty and the superpower
 * field starts unset.
 */
using Evdarel.Superpowers;

namespace Evdarel.Rockets.Offenders
{
    using System.Collections.Generic;

    public sealed class AttackCollection
    {
        public ISuperpower Superpower;
        public readonly List<AttackData> Attacks;

        public AttackCollection()
        {
            Attacks = new List<AttackData>();
        }
    }
}
