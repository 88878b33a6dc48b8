// Stand-in for UnityEngine's audio: AudioClip, AudioSource (playback state and position kept against the frame's
// real time), and UnityEngine.Audio's AudioMixer, AudioMixerGroup and AudioMixerSnapshot. No sound is produced.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples, m_Channels = 1, m_Frequency = 44100;

        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
    }

    // A playing source reaches the end of a clip of known length and stops (or wraps when looping); a clip of
    // unknown length (a blank placeholder) plays until Stop. Playback stops when the source is disabled.
    public sealed class AudioSource : Behaviour, IFrameTicked
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] private float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend;
        [SerializeField] private bool m_Loop, m_Mute, m_PlayOnAwake = true;
        private bool _playing, _paused;
        private float _delay, _position;

        public AudioSource() => FrameTicks.Add(this);

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        // A source waiting out PlayDelayed's delay is not playing yet.
        public bool isPlaying => _playing && !_paused && _delay <= 0f;

        public float time
        {
            get => _position;
            set => _position = Mathf.Max(0f, value);
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (!isActiveAndEnabled || m_audioClip == null) return;
            _playing = true;
            _paused = false;
            _delay = Mathf.Max(0f, delay);
            _position = 0f;
        }

        // One-shots overlay the source without changing what it plays.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        public void Stop()
        {
            _playing = _paused = false;
            _delay = _position = 0f;
        }

        public void Pause() { if (_playing) _paused = true; }
        public void UnPause() => _paused = false;

        void IFrameTicked.Tick()
        {
            if (!_playing || _paused) return;
            if (!isActiveAndEnabled || m_audioClip == null) { Stop(); return; }
            float dt = Time.unscaledDeltaTime;
            if (_delay > 0f)
            {
                _delay -= dt;
                if (_delay > 0f) return;
                dt = -_delay;
                _delay = 0f;
            }
            _position += dt * Mathf.Abs(m_Pitch);
            float length = m_audioClip.length;
            if (length <= 0f || _position < length) return;
            if (m_Loop) _position %= length;
            else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixerGroup : Object
    {
        [SerializeField] private AudioMixer m_AudioMixer;
        public AudioMixer audioMixer { get => m_AudioMixer; internal set => m_AudioMixer = value; }
    }

    public sealed class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        public void TransitionTo(float timeToReach) => audioMixer?.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach);
    }

    // Exposed parameters and snapshots are kept by name; snapshots not in the (absent) mixer data are made on request.
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();
        private readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

        // Not in Unity's API: the snapshot the last transition went to, for the host and tests to read.
        public AudioMixerSnapshot ActiveSnapshot { get; private set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
        public bool ClearFloat(string name) => _parameters.Remove(name);

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!_snapshots.TryGetValue(name, out var s)) _snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
            return s;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            string key = subPath ?? "Master";
            if (!_groups.TryGetValue(key, out var g)) _groups[key] = g = new AudioMixerGroup { name = key, audioMixer = this };
            return new[] { g };
        }

        // The heaviest weighted snapshot becomes the active one.
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            int best = -1;
            for (int i = 0; i < snapshots.Length; i++)
                if (best < 0 || weights[i] > weights[best]) best = i;
            if (best >= 0) ActiveSnapshot = snapshots[best];
        }
    }
}
