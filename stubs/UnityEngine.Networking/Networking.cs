// Stand-in for Unity's engine (UnityEngine.Networking): UnityWebRequest doing the real transfer for file:// urls and loopback http only; any other url ends in an error.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        UnityWebRequest(string url) => this.url = url;
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; }
        public string error { get; private set; }
        public void Dispose() { }

        // The transfer runs to its end here; the operation reads done, so a coroutine yielding on it goes on at the next frame.
        public AsyncOperation SendWebRequest()
        {
            result = Result.ConnectionError;
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out var u)) error = "Malformed URL";
                else if (u.IsFile) { downloadHandler.data = File.ReadAllBytes(u.LocalPath); result = Result.Success; }
                else if (u.Scheme != "http" || !u.IsLoopback) error = "Cannot resolve destination host";
                else
                {
                    using var r = client.GetAsync(u).GetAwaiter().GetResult();
                    downloadHandler.data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (r.IsSuccessStatusCode) result = Result.Success;
                    else { result = Result.ProtocolError; error = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase; }
                }
            }
            catch (Exception e) { error = e.Message; }
            return new AsyncOperation { isDone = true };
        }
    }
}
