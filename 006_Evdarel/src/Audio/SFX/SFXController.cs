/*
 * Spawns pooled SFXUnit instances for callers and looks after them until they finish. Every unit
 * handed out joins a running list. Each time-dependant update walks that list, disposes units that
 * have stopped playing and moves the rest to their follow target. Dispose leaves the loop and
 * disposes every unit still held.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;

namespace Evdarel.Audio.SFX
{
    public abstract class SFXController : ISFXFactory, IUpdateable, IDisposable
    {
        private readonly ILoopManager _loopManager;
        private readonly SFXUnit.Factory _unitsFactory;
        private readonly List<SFXUnit> _runningUnits;
        public int UpdatePriority => 0;

        protected SFXController(SFXUnit.Factory factory, ILoopManager loopManager)
        {
            _loopManager = loopManager.AssertIsNotNull();
            _loopManager.SubscribeTimeDependant(this);

            _unitsFactory = factory.AssertIsNotNull();
            _runningUnits = new List<SFXUnit>();
        }

        /// <summary>
        /// Units come back not yet playing, so the caller must call Play before the next OnUpdate
        /// or the unit is disposed there.
        /// </summary>
        public ISFX GetSFX(AudioClip clip, bool loop = false) => SpawnSFX(clip, loop);

        public ISFX GetSFX(AudioClip clip, Vector3 position, bool loop = false)
        {
            SFXUnit sfx = SpawnSFX(clip, loop);
            sfx.Position = position;

            return sfx;
        }

        public ISFX GetSFX(AudioClip clip, Transform followTarget, bool loop = false)
        {
            SFXUnit sfx = SpawnSFX(clip, loop);
            sfx.FollowTarget = followTarget;

            return sfx;
        }

        public void OnUpdate(float deltaTime)
        {
            // Runs backwards so RemoveAt does not shift entries not yet visited.
            for (int i = _runningUnits.Count - 1; i >= 0; i--)
            {
                SFXUnit sfx = _runningUnits[i];
                if (!sfx.IsPlaying)
                {
                    // A looping unit reaches this branch only once it is stopped, since only a
                    // source that is not playing is disposed.
                    sfx.Dispose();
                    _runningUnits.RemoveAt(i);
                }
                else
                {
                    if (sfx.FollowTarget != null)
                        sfx.Position = sfx.FollowTarget.position;
                }
            }
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
            
            for (int i = 0; i < _runningUnits.Count; i++)
                _runningUnits[i].Dispose();
            _runningUnits.Clear();
        }

        private SFXUnit SpawnSFX(AudioClip clip, bool loop)
        {
            SFXUnit sfx = _unitsFactory.Create(clip);
            sfx.Loop = loop;

            _runningUnits.Add(sfx);

            return sfx;
        }
    }
}
