/*
 * SendLogs forwards to the injected logger's SubmitLogs. Init must have run before it, since
 * _logger is set only there.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using Zenject;
using UpdateableBehaviour = UnityEngine.MonoBehaviour;

namespace Evdarel.Development.Logging
{
    public sealed class SendLogsUI : UpdateableBehaviour
    {
        private ILogger _logger;
        
        [Inject]
        private void Init(ILogger logger)
        {
            _logger = logger.AssertNotNull();
        }

        [UsedImplicitly]
        public void SendLogs()
        {
            _logger.SubmitLogs();
        }
    }
}
