/*
 * ScriptableObject asset, made from the FS/Audio/Music repository menu, that holds the music clips
 * assigned in the inspector. Clips are split into one group for the main menu and one for
 * gameplay, and each clip is exposed through a read-only property.
 */
using UnityEngine;

namespace Evdarel.Audio.Music
{
    [CreateAssetMenu(fileName = "MusicRepository", menuName = "FS/Audio/Music repository", order = 0)]
    public sealed class MusicRepository : ScriptableObject
    {
        /// <summary>
        /// Both groups are serializable nested classes, so they are stored inline in this asset and
        /// edited in its inspector.
        /// </summary>
        [SerializeField] private MainMenu _mainMenuMusic = default;
        [SerializeField] private Gameplay _gameplayMusic = default;

        public MainMenu MainMenuMusic => _mainMenuMusic;
        public Gameplay GameplayMusic => _gameplayMusic;

        [System.Serializable]
        public class MainMenu
        {
            /// <summary>
            /// Clips left unassigned read back as null; MusicPlayer logs a warning instead of
            /// playing them.
            /// </summary>
            [SerializeField] private AudioClip _main = default;
            [SerializeField] private AudioClip _ending = default;
            [SerializeField] private AudioClip _static = default;

            public AudioClip Main => _main;
            public AudioClip Ending => _ending;
            public AudioClip Static => _static;
        }

        [System.Serializable]
        public class Gameplay
        {
            /// <summary>
            /// Six gameplay clips, each returned as is by the matching property below.
            /// </summary>
            [SerializeField] private AudioClip _normal = default;
            [SerializeField] private AudioClip _drama = default;
            [SerializeField] private AudioClip _dramaBridge = default;
            [SerializeField] private AudioClip _normalBridge = default;
            [SerializeField] private AudioClip _countdown = default;
            [SerializeField] private AudioClip _countdownFinish = default;
            
            public AudioClip Normal => _normal;
            public AudioClip Drama => _drama;
            public AudioClip DramaBridge => _dramaBridge;
            public AudioClip NormalBridge => _normalBridge;
            public AudioClip Countdown => _countdown;
            public AudioClip CountdownFinish => _countdownFinish;
        }
    }
}
