/*
 * Serializable pair of a superpower name and the superweapon bound to it.
 */
using System;
using Evdarel.Rockets;
using Evdarel.Superpowers;

namespace Evdarel.Superweapons
{
    [Serializable]
    public struct SuperweaponBinding
    {
        [SuperpowerName] public string Superpower;
        public WeaponType Superweapon;
    }
}
