/*
 * Exposes master and music volume as properties. Each get or set is passed straight to
 * AudioUtilities with the mixer and a fixed parameter name. No value is cached, so reads always
 * reflect the mixer's current state.
 */
using UnityEngine.Audio;
using Evdarel.Utilities.Logging;

namespace Evdarel.Audio {
    public class VolumeController : AudioControllerBase, IVolumeController {
        /// <summary>
        /// These names must match the exposed parameters on the injected mixer.
        /// </summary>
        private const string MASTER_VOLUME_PARAM = "MasterVolume";
        private const string MUSIC_VOLUME_PARAM = "MusicVolume";

        public VolumeController(AudioMixer mixer) : base(mixer) {}
        
        public float MasterVolume {
            get {
                return AudioUtilities.GetNormalizedVolume(Mixer, MASTER_VOLUME_PARAM);
            }
            set {
                AudioUtilities.SetNormalizedVolume(Mixer, MASTER_VOLUME_PARAM, value);
            }
        }

        public float MusicVolume {
            get {
                return AudioUtilities.GetNormalizedVolume(Mixer, MUSIC_VOLUME_PARAM);
            }
            set {
                AudioUtilities.SetNormalizedVolume(Mixer, MUSIC_VOLUME_PARAM, value);
            }
        }
    }
}
