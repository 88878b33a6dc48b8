/*
 * Subscribes an email address to a Mailchimp list with an HTTP PUT of a JSON member record. The
 * member URL is keyed by the MD5 hash of the lowercased address. SubmitEmail builds the URL,
 * parses the address, and starts a coroutine on the dispatcher. It then returns a Subject that the
 * coroutine later reports into. On success the subject emits an Ok result and completes; on a
 * network or HTTP error it emits an Error result and does not complete.
 */
using System;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Data.PersistentData.IO;
using Evdarel.Mail;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using UniRx;
using UnityEngine.Networking;

namespace Evdarel.ThirdParty.Mailchimp {
    public sealed class MailchimpSubmitter : IMailSubmitter {
        public MailchimpSubmitter(ICoroutineDispatcher coroutineDispatcher) {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
        }

        public IObservable<Result> SubmitEmail(string email, string name, string lastName, string faction) {
            var url = BuildUrl(email);
            // MailAddress throws FormatException for a malformed address before any request
            // starts. Only its Address part is sent.
            var mailAddress = new MailAddress(email);

            Subject<Result> observable = new Subject<Result>();
            _coroutineDispatcher.Run(SendToMailChimp(url, mailAddress.Address, name, lastName, faction, observable));
            return observable;
        }

        private string BuildUrl(string mail) {
            // The text after the key's last hyphen becomes the host's subdomain. Example: a key
            // ending in "-us1" yields "us1".
            var id = API_KEY.LastIndexOf('-');
            var apiPostfix = API_KEY.Substring(id + 1);

            var encryptedMail = EncryptMail(mail);

            // MAILCHIMP_BASE_URL (e.g. "http://127.0.0.1:8787") replaces the service host when set.
            var baseUrl = Environment.GetEnvironmentVariable("MAILCHIMP_BASE_URL");
            // With the override, the format has no {0} placeholder, so apiPostfix is ignored.
            // TrimEnd prevents a double slash.
            var urlFormat = string.IsNullOrEmpty(baseUrl) ? URL_FORMAT : baseUrl.TrimEnd('/') + "/3.0/lists/{1}/members/{2}";
            return string.Format(urlFormat, apiPostfix, LIST_ID, encryptedMail);
        }

        /// <summary>
        /// Mailchimp identifies list members by the MD5 hash of the lowercased address. The hash's
        /// 16 bytes become 32 uppercase hex characters.
        /// </summary>
        private string EncryptMail(string mail) {
            using var md5Hash = MD5.Create();
            var inputBytes = Encoding.UTF8.GetBytes(mail.ToLower());
            var hashBytes = md5Hash.ComputeHash(inputBytes);

            var sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++) {
                sb.Append(hashBytes[i].ToString("X2"));
            }

            return sb.ToString();
        }

        private System.Collections.IEnumerator SendToMailChimp(string url, string email, string name, string lastName, string faction, IObserver<Result> observer) {
            var request = new UnityWebRequest(url, "PUT");
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("Authorization", $"apikey {API_KEY}");

            var languageCode = I2LocExtensions.GetCurrentLanguageTwoLetterISOLanguageCode();

            // Placeholders in order are email, first name, last name, signup source, faction and
            // language code. SOURCE is a constant, so it is inserted unescaped.
            var data = string.Format(JSON_FORMAT, EscapeJson(email), EscapeJson(name), EscapeJson(lastName), SOURCE,
                EscapeJson(faction), EscapeJson(languageCode));
            var bodyRaw = Encoding.UTF8.GetBytes(data);

            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
            request.downloadHandler = new DownloadHandlerBuffer();

            // The coroutine is suspended here until the request finishes.
            yield return request.SendWebRequest();

            if (request.isNetworkError) {
                BlindLog.Warning($"Mail not submitted: network error");
                // The error path emits a result but never calls OnCompleted, so subscribers
                // waiting for completion are not notified.
                observer.OnNext(new Result(Status.Error));
                yield break;
            }

            if (request.isHttpError) {
                BlindLog.Warning($"Mail not submitted: http error-{request.error} {request.downloadHandler.text}");
                observer.OnNext(new Result(Status.Error));
                yield break;
            }

            BlindLog.Info($"MailChimp — Subscribe success {request.responseCode}\n{request.downloadHandler.text}");
            observer.OnNext(Result.CreateOk());
            observer.OnCompleted();
        }

        private static string EscapeJson(string value) {
            if (value == null) {
                return string.Empty;
            }

            var sb = new StringBuilder(value.Length);
            foreach (var c in value) {
                switch (c) {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        } else {
                            sb.Append(c);
                        }
                        break;
                }
            }

            return sb.ToString();
        }

        private readonly ICoroutineDispatcher _coroutineDispatcher;

        private const string URL_FORMAT = "https://{0}.api.mailchimp.com/3.0/lists/{1}/members/{2}";
        /// <summary>
        /// Doubled braces are literal braces under string.Format; single-brace numbers are the six
        /// placeholders filled in SendToMailChimp.
        /// </summary>
        private const string JSON_FORMAT = "{{\"email_address\":\"{0}\",\"status_if_new\":\"subscribed\",\"status\":\"subscribed\",\"merge_fields\":{{\"FNAME\":\"{1}\",\"LNAME\":\"{2}\",\"SIGNUP\":\"{3}\",\"FACTION\":\"{4}\",\"SELECT2\":\"{5}\"}}}}";

        private const string API_KEY = "YOUR_MAILCHIMP_API_KEY-us8";
        private const string LIST_ID = "YOUR_MAILCHIMP_LIST_ID";
        private const string SOURCE = "FSR_STEAM";
    }
}
