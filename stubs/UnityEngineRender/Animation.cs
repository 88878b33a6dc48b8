// Stand-in for UnityEngine's animation: Animator (parameters kept, StringToHash as Unity's CRC32, a current state whose
// time runs with the frame), AnimatorStateInfo, the legacy Animation/AnimationState and AnimationClip. No curves are
// sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        // Clip length in seconds; a blank clip has none. Unity reads it from the clip's curves.
        [SerializeField] private float m_Length;
        [SerializeField] private float m_FrameRate = 60f;

        public float length => m_Length;
        public float frameRate { get => m_FrameRate; set => m_FrameRate = value; }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }

        // No curves are stored, so sampling leaves the object's pose as it is.
        public void SampleAnimation(GameObject go, float time) { }
    }

    public struct AnimatorStateInfo
    {
        internal int _hash;
        internal float _time, _length, _speed;

        public int shortNameHash => _hash;
        /// <summary>
        /// Unity's fullPathHash hashes the layer name and the state name joined by a dot. This stub
        /// returns the same hash as shortNameHash, so IsName matches only the exact string whose
        /// hash was given to Play.
        /// </summary>
        public int fullPathHash => _hash;
        public float normalizedTime => _time / _length;
        public float length => _length;
        public float speed => _speed;
        /// <summary>
        /// This is always false here, whatever was played, while Unity reports whether the current
        /// state's motion loops.
        /// </summary>
        public bool loop => false;
        public bool IsName(string name) => Animator.StringToHash(name) == _hash;
    }

    public sealed class Animator : Behaviour, IFrameTicked
    {
        // With no controller data every state lasts one second.
        private const float StateLength = 1f;
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        [SerializeField] private float m_Speed = 1f;
        private int _state;
        private float _stateTime;

        public Animator() => FrameTicks.Add(this);

        public float speed { get => m_Speed; set => m_Speed = value; }
        public bool applyRootMotion { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        private T Get<T>(int id) => _parameters.TryGetValue(id, out var v) && v is T t ? t : default;

        /// <summary>
        /// Any id can be set and read back here. Unity only keeps the parameters declared in the
        /// controller and warns that an unknown parameter does not exist.
        /// </summary>
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public bool GetBool(int id) => Get<bool>(id);
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public void SetFloat(int id, float value) => _parameters[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public float GetFloat(int id) => Get<float>(id);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public void SetInteger(int id, int value) => _parameters[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public int GetInteger(int id) => Get<int>(id);
        public int GetInteger(string name) => GetInteger(StringToHash(name));

        // No transitions consume a trigger here, so it stays set until ResetTrigger.
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => _parameters.Remove(id);
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);

        /// <summary>
        /// The layer argument is ignored and one current state is kept for the whole Animator.
        /// Unity plays on the given layer, or with -1 on the first layer that holds a state of that
        /// name.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            _state = stateNameHash;
            _stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
        }

        public void Rebind() => _stateTime = 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { _hash = _state, _time = _stateTime, _length = StateLength, _speed = m_Speed };

        // The state plays on while active and enabled; disabling rewinds it unless asked to keep it, as in Unity.
        void IFrameTicked.Tick()
        {
            if (isActiveAndEnabled) _stateTime += Time.deltaTime * m_Speed;
            else if (!keepAnimatorControllerStateOnDisable) _stateTime = 0f;
        }
    }

    public abstract class TrackedReference { }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

        public string name { get; set; }
        public AnimationClip clip { get; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    public sealed class Animation : Behaviour, IFrameTicked
    {
        [SerializeField] private AnimationClip m_Animation;
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public Animation() => FrameTicks.Add(this);

        public AnimationClip clip { get => m_Animation; set => m_Animation = value; }
        public bool playAutomatically { get; set; } = true;

        // A state named by the game but not in the (absent) clip data gets a blank clip.
        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out var s))
                    _states[name] = s = new AnimationState(name, m_Animation != null && m_Animation.name == name ? m_Animation : new AnimationClip { name = name });
                return s;
            }
        }

        public bool isPlaying
        {
            get { foreach (var s in _states.Values) if (s.enabled) return true; return false; }
        }

        public bool IsPlaying(string name) => _states.TryGetValue(name, out var s) && s.enabled;

        public bool Play(PlayMode mode = PlayMode.StopSameLayer) => m_Animation != null && Play(m_Animation.name, mode);

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (!isActiveAndEnabled) return false;
            Stop();
            var s = this[animation];
            s.time = 0f;
            s.enabled = true;
            s.weight = 1f;
            return true;
        }

        public void Stop()
        {
            foreach (var s in _states.Values) { s.enabled = false; s.time = 0f; }
        }

        public void AddClip(AnimationClip clip, string newName) => _states[newName] = new AnimationState(newName, clip);

        // A non-looping state ends when its clip has played through.
        void IFrameTicked.Tick()
        {
            foreach (var s in _states.Values)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.clip.wrapMode != WrapMode.Loop && s.time >= s.length) s.enabled = false;
            }
        }
    }
}
