// Stand-in for UnityEngine.Networking's UnityWebRequest on HttpClient: the request runs on the thread pool and its
// results land on the main thread when the frame loop completes the returned async operation.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] _data;
        public byte[] data => _data;
        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] _data;
        public byte[] data => _data;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { _data = data; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Func<AsyncOperation, bool> tick) : base(tick) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";
        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private Dictionary<string, string> _responseHeaders;
        private CancellationTokenSource _cts;

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) { url = uri.AbsoluteUri; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(Uri uri, string method) : this(uri.AbsoluteUri, method) { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Get(Uri uri) => Get(uri.AbsoluteUri);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);

        public static UnityWebRequest Put(string uri, byte[] bodyData)
            => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));

        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "").Replace("%20", "+").Replace("%3D", "=").Replace("%26", "&"))))
            { uploadHandler = { contentType = "application/x-www-form-urlencoded" } };
            return r;
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
            r.uploadHandler.contentType = contentType;
            return r;
        }

        public string url { get; set; }
        public Uri uri { get => new Uri(url); set => url = value.AbsoluteUri; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Progress is only 0 before the request is done and 1 after it, while Unity reports
        /// fractions as bytes move.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);

        /// <summary>
        /// Each call appends, so setting the same name twice sends both values, and
        /// GetRequestHeader reads the last one. Unity keeps one value per name, with the newer
        /// value replacing the older.
        /// </summary>
        public void SetRequestHeader(string name, string value) => _headers.Add(new KeyValuePair<string, string>(name, value));

        public string GetRequestHeader(string name)
            => _headers.FindLast(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        public string GetResponseHeader(string name) => _responseHeaders != null && _responseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => _responseHeaders;

        // Not in Unity's API: requests sent and not yet done, so a host can let real time pass while the outside answers.
        public static int InFlight => _inFlight;
        private static int _inFlight;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler?.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (var h in _headers)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(h.Key);
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            _cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            Interlocked.Increment(ref _inFlight);
            var task = Task.Run(() => Send(message, _cts.Token)).ContinueWith(t => { Interlocked.Decrement(ref _inFlight); return t.Result; });
            return new UnityWebRequestAsyncOperation(this, _ =>
            {
                if (!task.IsCompleted) return false;
                var (code, reason, body, headers, failure) = task.Result;
                responseCode = code;
                _responseHeaders = headers;
                if (downloadHandler != null) { downloadHandler._data = body; downloadHandler.isDone = true; }
                if (failure != null) { result = Result.ConnectionError; error = failure; }
                else if (code >= 400) { result = Result.ProtocolError; error = $"HTTP/1.1 {code} {reason}"; }
                else result = Result.Success;
                isDone = true;
                return true;
            });
        }

        private static async Task<(long, string, byte[], Dictionary<string, string>, string)> Send(HttpRequestMessage message, CancellationToken token)
        {
            try
            {
                using var response = await Client.SendAsync(message, token).ConfigureAwait(false);
                var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in response.Headers) headers[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                return ((long)response.StatusCode, response.ReasonPhrase, body, headers, null);
            }
            catch (OperationCanceledException) { return (0, null, null, null, "Request timeout"); }
            catch (Exception e) { return (0, null, null, null, e.InnerException?.Message ?? e.Message); }
        }

        /// <summary>
        /// Cancelling ends in the OperationCanceledException branch of Send, so the request reports
        /// ConnectionError with "Request timeout". Unity reports an aborted request as "Request
        /// aborted".
        /// </summary>
        public void Abort() => _cts?.Cancel();

        /// <summary>
        /// Only the cancellation source is released here. The handlers are left untouched whatever
        /// disposeDownloadHandlerOnDispose and disposeUploadHandlerOnDispose say, while Unity
        /// disposes each handler whose flag is true.
        /// </summary>
        public void Dispose()
        {
            _cts?.Dispose();
            _cts = null;
        }
    }
}
