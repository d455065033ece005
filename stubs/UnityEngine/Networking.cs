// Engine stand-in: UnityEngine.Networking. Real HTTP through HttpClient, run off the main thread; the
// operation SendWebRequest returns is yieldable. GAME_SERVICES_SERVER (e.g. http://127.0.0.1:8765)
// receives every request for a *.example host, path and query kept, the original host in Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient s_client = new HttpClient();
        private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        private Dictionary<string, string> m_response_headers;
        private Task m_task;
        private long m_length = -1;
        private long m_received;

        private readonly string m_url;
        private readonly string m_method;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isDone { get { return m_task != null && m_task.IsCompleted; } }
        public float downloadProgress { get { return isDone ? 1f : m_length > 0 ? (float)m_received / m_length : 0f; } }

        public UnityWebRequest(string url, string method) { m_url = url; m_method = method; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { m_headers[name] = value; }

        public Dictionary<string, string> GetResponseHeaders() { return m_response_headers; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts a new send here; Unity throws InvalidOperationException when a
            // request that was already sent is sent again.
            m_task = Task.Run(send);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task send()
        {
            try
            {
                var uri = new Uri(m_url);
                var message = new HttpRequestMessage(new HttpMethod(m_method), redirect(uri));
                if (message.RequestUri != uri) { message.Headers.Host = uri.Authority; }
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                }
                foreach (var h in m_headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (var response = await s_client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead))
                {
                    var headers = new Dictionary<string, string>();
                    foreach (var h in response.Headers) { headers[h.Key] = string.Join(", ", h.Value); }
                    foreach (var h in response.Content.Headers) { headers[h.Key] = string.Join(", ", h.Value); }
                    m_length = response.Content.Headers.ContentLength ?? -1;
                    var body = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        var buffer = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0) { body.Write(buffer, 0, n); m_received += n; }
                    }
                    if (downloadHandler != null) { downloadHandler.m_data = body.ToArray(); }
                    m_response_headers = headers;
                    responseCode = (long)response.StatusCode;
                    if (responseCode >= 400) { error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is HttpRequestException h && h.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
        }

        private static Uri redirect(Uri uri)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVICES_SERVER");
            if (string.IsNullOrEmpty(server) || !uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) { return uri; }
            return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
        }

        /// <summary>
        /// Does nothing here; in Unity, Dispose frees the request and, by default, disposes its
        /// upload and download handlers.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest m_request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_request = request; }
        public override bool isDone { get { return m_request.isDone; } }
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] m_data;
        public byte[] data { get { return m_data; } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
