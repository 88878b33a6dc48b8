using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Utilities
{
    /// <summary>
    /// Runs work at once on the main thread; work from other threads is posted to the engine loop.
    /// </summary>
    [UsedImplicitly]
    public sealed class RuntimeMainThreadDispatcher
    {
        public void RunOnMainThread(Action action)
        {
            if (EngineLoop.IsMainThread)
            {
                action();
            }
            else
            {
                EngineLoop.Post(action);
            }
        }
    }
}
