/*
 * Wraps a pooled AudioSource handed out by SFXController. Spawning records the source's pitch and
 * loads the clip argument; despawning stops the source and restores 2D blend, the recorded pitch
 * and no looping, so a reused unit starts clean. Setting a position or follow target switches it
 * to fully 3D sound.
 */
using System;
using Evdarel.Effects;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Audio.SFX
{
    public class SFXUnit : PoolableEffect<AudioClip>, ISFX, IDisposable
    {
        [SerializeField] 
        private AudioSource _source;

        private float _initialPitch;

        public bool Loop
        {
            get => _source.loop;
            set => _source.loop = value;
        }

        public float Time { get; set; }

        public float Pitch
        {
            set => _source.pitch = value;
        }

        public bool IsPlaying => _source.isPlaying;

        public void Play() => _source.Play();

        public void Stop() => _source.Stop();

        protected override void OnFollowTargetSet
            (Transform followTarget) => _source.spatialBlend = 1;

        protected override void OnPositionSet(Vector3 position) => _source.spatialBlend = 1;

        /// <summary>
        /// Time is reset here and set to the clip length on spawn, for example 2.5 for a 2.5 s
        /// clip.
        /// </summary>
        protected override void OnDespawnedImpl()
        {
            Time = 0;
            _source.spatialBlend = 0;
            _source.pitch = _initialPitch;
            _source.loop = false;
            _source.Stop();
        }

        protected override void OnSpawnedImpl()
        {
            _initialPitch = _source.pitch;
            _source.clip = Argument;

            Time = Argument.length;
        }

        [UsedImplicitly]
        public class Factory : PlaceholderFactory<AudioClip, SFXUnit>
        {
        }

        [UsedImplicitly]
        public class Pool : MonoPoolableMemoryPool<AudioClip, IMemoryPool, SFXUnit>
        {
        }
    }
}
