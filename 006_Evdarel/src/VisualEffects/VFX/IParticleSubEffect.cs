/*
 * Part of a particle effect, called once at start and updated with the current time.
 */
namespace Evdarel.VisualEffects.VFX
{
    public interface IParticleSubEffect
    {
        void OnStart();
        void OnUpdate(float currentTime);
    }
}
