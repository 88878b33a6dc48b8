/*
 * Raises an event with the superpower that launched a first strike.
 */
using Evdarel.Superpowers;
using System;

namespace Evdarel.Rockets.Offenders
{
    public interface IFirstStrikeNotifier
    {
        event Action<ISuperpower> FirstStrikeLaunched;
    }
}
