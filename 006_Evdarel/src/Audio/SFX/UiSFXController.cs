/*
 * Adds nothing to SFXController; its own sealed type lets UI sounds be bound as a separate
 * instance.
 */
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;

namespace Evdarel.Audio.SFX
{
    [UsedImplicitly]
    public sealed class UiSFXController : SFXController
    {
        public UiSFXController(SFXUnit.Factory factory, ILoopManager loopManager) : base(factory, loopManager)
        {
        }
    }
}
