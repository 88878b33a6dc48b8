/*
 * Adds nothing to SFXController; its own sealed type gives world sounds a binding distinct from
 * UiSFXController.
 */
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;

namespace Evdarel.Audio.SFX
{
    [UsedImplicitly]
    public sealed class WorldSFXController : SFXController
    {
        public WorldSFXController(SFXUnit.Factory factory, ILoopManager loopManager) : base(factory, loopManager)
        {
        }
    }
}
