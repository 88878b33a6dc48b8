/*
 * Logs the given message and the stored exception only when a Result has Error status; returns
 * true in that case and false for any other status.
 */
using Evdarel.Data.PersistentData.IO;
using Evdarel.Utilities.Logging;

namespace Evdarel.AsyncLoading
{
    public static class ResultExtensions
    {
        public static bool HandleError(this Result result, string message)
        {
            if (result.Status != Status.Error)
                return false;

            BlindLog.Error(message);
            BlindLog.Error(result.Exception.ToString());

            return true;
        }
    }
}
