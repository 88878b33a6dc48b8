/*
 * Wraps one enumerator in a Unity coroutine that is started on a given component, and reports
 * completion through a callback that receives the job's id. The constructor picks the wrapper. One
 * steps the enumerator straight through. The other also waits out frames while the pause token
 * reports paused, both before the first step and after each yielded value. Ids come from a counter
 * shared by every job.
 */
using System;
using System.Collections;
using System.Threading;
using Ralvevik.BlindTime.TimeControl;
using UnityEngine;

namespace Ralvevik.BlindTime.Coroutines {
    public readonly struct CoroutineJob {
        public long Id { get; }

        private static long _id = 1;

        private readonly Coroutine _coroutine;

        private readonly MonoBehaviour _context;

        private readonly IPausable _pauseToken;

        private readonly Action<long> _onDone;

        private readonly IEnumerator _iterator;

        public CoroutineJob(IEnumerator coroutine, MonoBehaviour context, IPausable pauseToken,
            Action<long> onDone = null) {
            // Interlocked.Increment returns the updated value, so ids start at 2 and stay unique
            // across threads.
            Id = Interlocked.Increment(ref _id);

            _iterator = coroutine;
            _context = context;
            _pauseToken = pauseToken;
            _onDone = onDone;
            // Every field of the struct must be assigned before the instance iterator method can
            // be called.
            _coroutine = null;

            _coroutine = context.StartCoroutine(CoroutinePauseWrapper());
        }

        public CoroutineJob(IEnumerator coroutine, MonoBehaviour context, Action<long> onDone = null) {
            Id = Interlocked.Increment(ref _id);

            _iterator = coroutine;
            _context = context;
            _pauseToken = null;
            _onDone = onDone;
            _coroutine = null;
            _coroutine = context.StartCoroutine(CoroutineWrapper());
        }

        public YieldInstruction WaitForCompletion() {
            return _coroutine;
        }

        public void Stop() {
            if (_coroutine != null) {
                _context.StopCoroutine(_coroutine);
            }
        }

        private IEnumerator CoroutinePauseWrapper() {
            while (_pauseToken.IsPaused) {
                yield return null;
            }

            while (_iterator.MoveNext()) {
                yield return _iterator.Current;

                while (_pauseToken.IsPaused) {
                    yield return null;
                }
            }

            // Reached only when the enumerator ends on its own; a stopped coroutine never gets
            // here.
            _onDone?.Invoke(Id);
        }

        private IEnumerator CoroutineWrapper() {
            while (_iterator.MoveNext()) {
                yield return _iterator.Current;
            }

            _onDone?.Invoke(Id);
        }
    }
}
