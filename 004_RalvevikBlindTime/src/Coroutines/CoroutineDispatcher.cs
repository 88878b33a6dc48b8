/*
 * Keeps a registry of running coroutine jobs keyed by id, on a Unity component that both starts
 * the jobs and serves as the pause token for pausable ones. Each start method builds a
 * CoroutineJob, which starts its coroutine as it is constructed, and stores the job in _jobs. Each
 * job's done callback has EndJob chained in, so a job that runs to its end drops out of the
 * registry. Stop and StopAll halt the Unity coroutine and remove the entry themselves, because a
 * stopped job never reaches its done callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ralvevik.BlindTime.TimeControl;
using UnityEngine;
using UnityEngine.Profiling;

namespace Ralvevik.BlindTime.Coroutines {
    public sealed class CoroutineDispatcher : MonoBehaviour, ICoroutineDispatcher, IPausable {
        public bool IsPaused { get; set; }

        private readonly Dictionary<long, CoroutineJob> _jobs = new Dictionary<long, CoroutineJob>();
        private readonly CustomSampler _sampler = CustomSampler.Create("Coroutine Job Creation");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long Run(IEnumerator coroutine, Action<long> doneCallback = null) {
            // EndJob + doneCallback builds a multicast delegate that runs EndJob before the
            // caller's callback; a null callback leaves EndJob alone.
            return SetupJob(coroutine, EndJob + doneCallback).Id;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long RunPausable(IEnumerator coroutine, Action<long> doneCallback = null) {
            return SetupPausableJob(coroutine, EndJob + doneCallback).Id;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public YieldInstruction WaitFor(IEnumerator coroutine) {
            return SetupJob(coroutine, EndJob)
               .WaitForCompletion();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public YieldInstruction WaitForPausable(IEnumerator coroutine) {
            return SetupPausableJob(coroutine, EndJob)
               .WaitForCompletion();
        }

        private CoroutineJob SetupJob(IEnumerator coroutine, Action<long> doneCallback) {
            var job = new CoroutineJob(coroutine, this, doneCallback);
            _jobs.Add(job.Id, job);

            return job;
        }

        private CoroutineJob SetupPausableJob(IEnumerator coroutine, Action<long> doneCallback) {
            var job = new CoroutineJob(coroutine, this, this, doneCallback);
            _jobs.Add(job.Id, job);

            return job;
        }

        private void EndJob(long jobId) {
            _jobs.Remove(jobId);
        }

        /// <summary>
        /// Any id not in _jobs counts as done, including ids that were never issued.
        /// </summary>
        public bool IsDone(long jobId) => !_jobs.ContainsKey(jobId);

        public bool Stop(long id) {
            if (!_jobs.TryGetValue(id, out var job)) {
                return false;
            }

            job.Stop();
            _jobs.Remove(id);
            return true;
        }

        public void StopAll() {
            foreach (var job in _jobs.Values) {
                job.Stop();
            }

            _jobs.Clear();
        }
    }
}
