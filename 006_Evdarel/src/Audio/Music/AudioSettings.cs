/*
 * Holds tuned timings for the music in a ScriptableObject asset created from the FS/Audio menu. It
 * wraps two serializable groups: MainMenu is read by the main-menu music controller for snapshot
 * blends and track delays, and Gameplay is read by the gameplay music controller and player for
 * the drama threshold and bridge lengths. Values are edited in the inspector and exposed through
 * read-only getters.
 */
using System;
using UnityEngine;

namespace Evdarel.Audio.Music
{
    [CreateAssetMenu(fileName = "AudioSettings", menuName = "FS/Audio/Music settings")]
    public class AudioSettings : ScriptableObject
    {
        [SerializeField]
        private MainMenu _mainMenuSettings;

        [SerializeField]
        private Gameplay _gameplaySettings;

        public Gameplay GameplaySettings => _gameplaySettings;
        public MainMenu MainMenuSettings => _mainMenuSettings;
        
        [Serializable]
        public class MainMenu
        {
            [SerializeField]
            private float _mainTrackDelay;

            [SerializeField]
            private float _endingTrackDelay;

            [SerializeField]
            private float _gameplayTransitionTime;
            
            public float MainTrackDelay => _mainTrackDelay;
            public float EndingTrackDelay => _endingTrackDelay;
            public float GameplayTransitionTime => _gameplayTransitionTime;
        }
        
        [Serializable]
        public class Gameplay
        {
            /// <summary>
            /// Compared with the live offender count when a first strike lands: drama starts only
            /// at or above it. For example, 5 ignores a strike with 4 offenders.
            /// </summary>
            [SerializeField]
            private float _criticalRocketsCount;

            [SerializeField]
            private float _maxDramaDuration;

            /// <summary>
            /// Delay before the drama track starts under the drama bridge clip. The calm bridge
            /// value below sets both the silent gap and the delay of the normal track.
            /// </summary>
            [SerializeField]
            private float _dramaBridgeDuration;

            [SerializeField]
            private float _calmBridgeDuration;

            [SerializeField]
            private float _gameStartDelay;

            public float CriticalRocketsCount => _criticalRocketsCount;
            public float MaxDramaDuration => _maxDramaDuration;
            public float DramaBridgeDuration => _dramaBridgeDuration;
            public float CalmBridgeDuration => _calmBridgeDuration;
            public float GameStartDelay => _gameStartDelay;
        }
    }
}
