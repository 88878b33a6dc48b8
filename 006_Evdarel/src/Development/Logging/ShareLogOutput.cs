/*
 * On Flush, opens a native share for the log file at the given path, titled with the file name
 * without its extension, so "logs/game.txt" becomes "game".
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using Evdarel.Utilities.Logging.Output;
using JetBrains.Annotations;
using System.IO;

namespace Evdarel.Development.Logging
{
    [UsedImplicitly]
    public sealed class ShareLogOutput : ILogOutput
    {
        private readonly string _logFilePath;

        public ShareLogOutput(string logFilePath)
        {
            _logFilePath = logFilePath.AssertNotNull();
        }

        public void Log(LogEntry entry)
        {
        }

        public void Flush()
        {
            new NativeShare()
                .SetTitle(Path.GetFileNameWithoutExtension(_logFilePath))
                .AddFile(_logFilePath, null)
                .Share();
        }
    }
}
