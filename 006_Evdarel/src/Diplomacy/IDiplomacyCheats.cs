/*
 * Cheat that forges a treaty among the given superpowers.
 */
using System.Collections.Generic;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy
{
    public interface IDiplomacyCheats
    {
        void ForgeTreaty(IList<ISuperpower> powers);
    }
}
