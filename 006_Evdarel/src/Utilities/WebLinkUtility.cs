/*
 * Opens a WebLink with Application.OpenURL, or logs an error when the link or its URL is null or
 * empty.
 */
using Evdarel.Utilities.Logging;

namespace Evdarel.Utilities
{
    public static class WebLinkUtility
    {
        public static void Open(WebLink link)
        {
            if (string.IsNullOrEmpty(link?.Url))
            {
                BlindLog.Error("Trying to open a web link without an url");
                return;
            }

            UnityEngine.Application.OpenURL(link.Url);
        }
    }
}
