/*
 * Accepts disposable effects for the implementation to despawn.
 */
using System;

namespace Evdarel.Rockets.Effects
{
    public interface IEffectDespawner
    {
        void RegisterEffect(IDisposable effect);
    }
}
