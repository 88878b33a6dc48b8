/*
 * Spawns one copy of the impact prefab for each recorded hit that asks for a sphere, parented to
 * the globe, with a fixed delay after each spawn, as a coroutine run through the injected
 * dispatcher. PresentImpacts starts the routine and keeps its id so StopPresentingImpacts and
 * Dispose can cancel it; spheres already spawned stay in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvevik.BlindTime.Coroutines;
using Evdarel.Rockets.Offenders;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game.Ending
{
    public sealed class GameEndingImpactsPresenter : IDisposable
    {
        private readonly GameObject _impactPrefab;
        private readonly ICoroutineDispatcher _coroutineDispatcher;
        private readonly Transform _globeTransform;
        private readonly float _spawnInterval;

        /// <summary>
        /// Id of the routine started last; another PresentImpacts call overwrites it, so Stop
        /// cancels only the newest routine.
        /// </summary>
        private long _routineId;

        [Inject]
        public GameEndingImpactsPresenter(GameObject impactPrefab, Transform globe, float spawnInterval,
            ICoroutineDispatcher dispatcher)
        {
            _impactPrefab = AssertNotNull(impactPrefab);
            _coroutineDispatcher = AssertNotNull(dispatcher);
            _globeTransform = AssertNotNull(globe);
            _spawnInterval = spawnInterval;
        }

        public void PresentImpacts(IList<HitHistoryEntry> impacts)
        {
            _routineId = _coroutineDispatcher.Run(PresentImpactsRoutine(impacts));
        }

        public void StopPresentingImpacts()
        {
            _coroutineDispatcher.Stop(_routineId);
        }

        private IEnumerator PresentImpactsRoutine(IList<HitHistoryEntry> impacts)
        {
            for (var i = 0; i < impacts.Count; i++)
            {
                if (impacts[i].SpawnImpactSphere)
                {
                    // Created under the globe so the sphere follows the globe's transform, then
                    // moved to the hit's world-space point.
                    var impact = UnityEngine.Object.Instantiate(_impactPrefab, _globeTransform);
                    impact.transform.position = impacts[i].Point;
                    // The wait follows only spawned entries, and entries without SpawnImpactSphere
                    // are skipped with no delay: with interval 0.2 and hits [on, off, on], the
                    // second sphere appears 0.2 s after the first.
                    yield return new WaitForSeconds(_spawnInterval);
                }
            }
        }

        public void Dispose()
        {
            StopPresentingImpacts();
        }
    }
}
