/*
 * Declares ways to start coroutines, either by id or as a yieldable, with or without pausing, and
 * to stop or query them by the ids that Run and RunPausable return.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Ralvevik.BlindTime.Coroutines {
    public interface ICoroutineDispatcher {
        long Run(IEnumerator coroutine, Action<long> doneCallback = null);

        long RunPausable(IEnumerator coroutine, Action<long> doneCallback = null);
        
        YieldInstruction WaitFor(IEnumerator coroutine);

        YieldInstruction WaitForPausable(IEnumerator coroutine);

        bool Stop(long id);

        bool IsDone(long id);

        void StopAll();
    }
}
