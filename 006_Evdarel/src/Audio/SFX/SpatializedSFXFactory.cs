/*
 * Plays a fixed clip at a given world position and returns the playing unit as IDisposable.
 * Callers hold only a handle to release it, with the clip and loop flag fixed at construction.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Audio.SFX
{
    [UsedImplicitly]
    public sealed class SpatializedSFXFactory : IFactory<Vector3, IDisposable>
    {
        private readonly ISFXFactory _factory;
        private readonly AudioClip _sfx;
        private readonly bool _loop;

        public SpatializedSFXFactory(ISFXFactory factory, AudioClip sfx, bool loop)
        {
            _factory = factory;
            _sfx = sfx;
            _loop = loop;
        }

        public IDisposable Create(Vector3 position)
        {
            ISFX sfx = _factory.GetSFX(_sfx, position, _loop);
            sfx.Play();
            
            return sfx;
        }
    }
}
