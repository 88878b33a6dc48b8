using Evdarel.VisualUtilities;
using UnityEngine;

namespace Evdarel.VisualEffects.VFX
{
    /// <summary>
    /// Waits while any of the particle systems still has live particles; it can be yielded again.
    /// </summary>
    public sealed class WaitForParticlesToFinish : CustomYieldInstruction
    {
        private readonly ParticleSystem[] _particles;

        public WaitForParticlesToFinish(ParticleSystem[] particles)
        {
            _particles = particles;
        }

        public override bool keepWaiting => _particles.AreParticlesAlive();
    }
}
