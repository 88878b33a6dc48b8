/*
 * Downloads text with a Unity web request and exposes the result as a task. A string path must
 * parse as an absolute URI; otherwise the error is logged and an empty string is returned. The
 * request's completion event completes a TaskCompletionSource, and cancellation can end that wait
 * early. Network or HTTP errors are logged and also yield an empty string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Evdarel.Utilities.Logging;
using UnityEngine.Networking;

namespace Ralvevik.DataManagement.Importers
{
    public sealed class WebImporter : IDataImporter
    {
        public async Task<string> Import(string path) => await Import(path, CancellationToken.None); 
        public async Task<string> Import(string path, CancellationToken cancellationToken)
        {
            if (!Uri.TryCreate(path, UriKind.Absolute, out var uri))
            {
                BlindLog.Error($"Wrong URI format! Provide correct web path!\nProvided path: {path}");
                return string.Empty;
            }
            
            return await Import(uri, cancellationToken);
        }

        public async Task<string> Import(Uri uri) => await Import(uri, CancellationToken.None);
        public async Task<string> Import(Uri uri, CancellationToken cancellationToken)
        {
            using var request = UnityWebRequest.Get(uri);
            
            var downloadTask = new TaskCompletionSource<bool>();
            // Bridges Unity's completion callback into an awaitable task; the TrySet calls are
            // used because completion and cancellation can race.
            request.SendWebRequest().completed += operation => downloadTask.TrySetResult(true);
            
            // If the token fires, the await throws OperationCanceledException to the caller, and
            // the using declaration still disposes the request.
            using (cancellationToken.Register(() => downloadTask.TrySetCanceled()))
                await downloadTask.Task.ConfigureAwait(true);

            if (request.isNetworkError || request.isHttpError)
            {
                BlindLog.Error($"Error occured while processing request to: {uri.AbsolutePath}\nError: {request.error}");
                return string.Empty;
            }
            
            return request.downloadHandler.text;
        }
    }
}
