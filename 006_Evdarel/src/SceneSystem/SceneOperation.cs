/*
 * Immutable pair of a scene name and Unity's AsyncOperation; SceneLoader first emits it holding
 * AsyncOperationExtension.Empty before the real operation exists.
 */
using UnityEngine;

namespace Evdarel.SceneSystem
{
    public readonly struct SceneOperation
    {
        #region Properties

        public readonly string SceneName;
        public readonly AsyncOperation Operation;

        #endregion

        #region Constructors

        public SceneOperation(string sceneName, AsyncOperation operation)
        {
            SceneName = sceneName;
            Operation = operation;
        }

        #endregion
    }
}
