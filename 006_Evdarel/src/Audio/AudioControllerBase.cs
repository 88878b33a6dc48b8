/*
 * Base for audio controllers sharing one AudioMixer; the constructor asserts it is non-null and
 * stores it for subclasses.
 */
using UnityEngine.Audio;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Audio {
    public abstract class AudioControllerBase {
        protected readonly AudioMixer Mixer;

        protected AudioControllerBase(AudioMixer mixer) {
            Mixer = AssertNotNull(mixer);
        }
    }
}
