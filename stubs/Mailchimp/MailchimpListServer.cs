// Stand-in for the Mailchimp Marketing API's list members (3.0): a local HTTP server on 127.0.0.1 keeping members in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Mailchimp
{
    public sealed class MailchimpMember
    {
        public string Id { get; internal set; }
        public string ListId { get; internal set; }
        public string EmailAddress { get; internal set; }
        public string Status { get; internal set; }
        public Dictionary<string, string> MergeFields { get; } = new Dictionary<string, string>();
        public DateTime LastChanged { get; internal set; }

        /// <summary>
        /// Only a handful of the member fields that Mailchimp returns are written here.
        /// </summary>
        internal JObject ToJson() => new JObject
        {
            ["id"] = Id,
            ["email_address"] = EmailAddress,
            ["status"] = Status,
            ["merge_fields"] = JObject.FromObject(MergeFields),
            ["list_id"] = ListId,
            ["last_changed"] = LastChanged.ToString("yyyy-MM-ddTHH:mm:ss+00:00", System.Globalization.CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// Answers PUT (upsert), POST (add) and GET on /3.0/lists/{list}/members[/{subscriber hash}].
    /// Every request needs an Authorization header (and the given key, when Start had one).
    /// </summary>
    public sealed class MailchimpListServer : IDisposable
    {
        private static readonly string[] Statuses = { "subscribed", "unsubscribed", "cleaned", "pending", "transactional" };
        private readonly Dictionary<string, Dictionary<string, MailchimpMember>> _lists =
            new Dictionary<string, Dictionary<string, MailchimpMember>>();
        private HttpListener _listener;
        private string _apiKey;

        public string BaseUrl { get; private set; }

        public void Start(int port, string apiKey = null)
        {
            if (_listener != null)
                throw new InvalidOperationException("The Mailchimp stand-in is already running.");
            _apiKey = apiKey;
            BaseUrl = $"http://127.0.0.1:{port}";
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        public void Dispose() => Stop();

        public IReadOnlyList<MailchimpMember> GetMembers(string listId)
        {
            lock (_lists)
                return _lists.TryGetValue(listId, out var members) ? members.Values.ToList() : new List<MailchimpMember>();
        }

        private async Task Serve()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                try
                {
                    string body;
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var (status, json) = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath,
                        context.Request.Headers["Authorization"], body);
                    var bytes = Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None));
                    context.Response.StatusCode = status;
                    context.Response.ContentType = status < 400 ? "application/json" : "application/problem+json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogWarning($"[Mailchimp stand-in] {e.Message}");
                    context.Response.Abort();
                }
            }
        }

        private (int, JObject) Handle(string method, string path, string authorization, string body)
        {
            if (string.IsNullOrWhiteSpace(authorization))
                return Problem(401, "API Key Missing", "Your request did not include an API key.");
            // Mailchimp takes HTTP Basic auth with the API key as password and checks the key
            // itself; here any header that merely contains the key passes, and when Start had no
            // key any non-blank header does.
            if (_apiKey != null && !authorization.Contains(_apiKey))
                return Problem(401, "API Key Invalid", "Your API key may be invalid, or you've attempted to access the wrong datacenter.");

            // 3.0 / lists / {list} / members [/ {hash}]
            var parts = path.Trim('/').Split('/');
            if (parts.Length < 4 || parts.Length > 5 || parts[0] != "3.0" || parts[1] != "lists" || parts[3] != "members")
                return Problem(404, "Resource Not Found", "The requested resource could not be found.");
            var listId = Uri.UnescapeDataString(parts[2]);
            var hash = parts.Length == 5 ? parts[4].ToLowerInvariant() : null;

            lock (_lists)
            {
                if (!_lists.TryGetValue(listId, out var members))
                    _lists[listId] = members = new Dictionary<string, MailchimpMember>();

                switch (method)
                {
                    case "GET" when hash == null:
                        // Mailchimp pages this list (10 members by default, set by count and
                        // offset); here the query string is never read and every member comes back
                        // at once.
                        return (200, new JObject
                        {
                            ["members"] = new JArray(members.Values.Select(m => m.ToJson())),
                            ["list_id"] = listId,
                            ["total_items"] = members.Count
                        });
                    case "GET":
                        return members.TryGetValue(hash, out var found)
                            ? (200, found.ToJson())
                            : Problem(404, "Resource Not Found", "The requested resource could not be found.");
                    case "POST" when hash == null:
                    case "PUT" when hash != null:
                    case "PATCH" when hash != null:
                        return Write(method, listId, hash, members, body);
                    default:
                        // DELETE, which Mailchimp uses to archive a member, gets 405 here.
                        return Problem(405, "Method Not Allowed", $"{method} is not allowed on this resource.");
                }
            }
        }

        private (int, JObject) Write(string method, string listId, string hash, Dictionary<string, MailchimpMember> members, string body)
        {
            JObject data;
            try
            {
                data = JObject.Parse(body);
            }
            catch (Exception)
            {
                return Problem(400, "JSON Parse Exception", "We encountered an unspecified JSON parsing error.");
            }

            var email = (string) data["email_address"];
            if (string.IsNullOrEmpty(email) && hash != null && members.TryGetValue(hash, out var current))
                email = current.EmailAddress;
            if (!IsEmail(email))
                return Problem(400, "Invalid Resource", $"{email} looks fake or invalid, please enter a real email address.");
            var emailHash = Md5(email.ToLowerInvariant());
            if (hash != null && hash != emailHash)
                return Problem(400, "Invalid Resource", "The subscriber hash does not match the email address.");

            var exists = members.TryGetValue(emailHash, out var member);
            if (method == "POST" && exists)
                return Problem(400, "Member Exists", $"{email} is already a list member. Use PUT to insert or update list members.");
            if (method == "PATCH" && !exists)
                return Problem(404, "Resource Not Found", "The requested resource could not be found.");

            var status = (string) (exists ? data["status"] : data["status_if_new"] ?? data["status"]) ?? member?.Status;
            if (!Statuses.Contains(status))
                return Problem(400, "Invalid Resource", "The resource submitted could not be validated. For field-specific details, see the 'errors' array.");

            member ??= new MailchimpMember { Id = emailHash, ListId = listId };
            member.EmailAddress = email;
            member.Status = status;
            member.LastChanged = DateTime.UtcNow;
            if (data["merge_fields"] is JObject fields)
                foreach (var field in fields.Properties())
                    member.MergeFields[field.Name] = (string) field.Value;
            members[emailHash] = member;
            UnityEngine.Debug.Log($"[Mailchimp stand-in] {method} {email} -> {status} in list {listId}");
            return (200, member.ToJson());
        }

        private static bool IsEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;
            try
            {
                return new MailAddress(email).Address == email && email.IndexOf('.', email.IndexOf('@')) > 0;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string Md5(string text)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static (int, JObject) Problem(int status, string title, string detail) =>
            (status, new JObject
            {
                ["type"] = "https://mailchimp.com/developer/marketing/docs/errors/",
                ["title"] = title,
                ["status"] = status,
                ["detail"] = detail
            });
    }
}
