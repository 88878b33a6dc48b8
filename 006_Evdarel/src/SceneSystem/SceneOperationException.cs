/*
 * Message-only exception that SceneLoader sends through OnError when it rejects a load or unload.
 */
using System;

namespace Evdarel.SceneSystem
{
    public sealed class SceneOperationException : Exception
    {
        #region Constructors

        public SceneOperationException(string errorMsg)
            : base(errorMsg)
        { }

        #endregion
    }
}
