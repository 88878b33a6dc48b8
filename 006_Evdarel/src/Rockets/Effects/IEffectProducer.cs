/*
 * Exposes the mutable list of despawners attached to an effect source.
 */
using System.Collections.Generic;

namespace Evdarel.Rockets.Effects
{
    public interface IEffectProducer
    {
        IList<IEffectDespawner> Despawners { get; }
    }
}
