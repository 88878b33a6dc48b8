using UnityEngine;

namespace Evdarel.Utilities
{
    public static class AsyncOperationExtension
    {
        /// <summary>
        /// Placeholder operation for a scene request that has not started.
        /// </summary>
        public static AsyncOperation Empty => new AsyncOperation();
    }
}
