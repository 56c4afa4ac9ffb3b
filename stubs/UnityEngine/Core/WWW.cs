// Stand-in for the Unity engine: WWW, an HTTP GET or POST through HttpClient that a coroutine can yield on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly string _url;
        private volatile bool _done;
        private byte[] _bytes = new byte[0];

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            _url = url;
            Task.Run(() => Run(url, postData, headers ?? new Dictionary<string, string>()));
        }

        public bool isDone => _done;
        public string error { get; private set; }
        public byte[] bytes => _bytes;
        public string text => Encoding.UTF8.GetString(_bytes);
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public override bool keepWaiting => !_done;

        /// <summary>
        /// Builds a clip from only the URL's file name and 0, ignoring the downloaded bytes and
        /// both arguments. Unity decodes the downloaded audio into the clip it returns.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD = false, bool stream = false)
        {
            return new AudioClip(Path.GetFileNameWithoutExtension(_url), 0f);
        }

        private async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    _bytes = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                        {
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage response = await _http.SendAsync(request))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync();
                        responseHeaders["STATUS"] = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                        {
                            responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        if (!response.IsSuccessStatusCode)
                        {
                            error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e is HttpRequestException || e is IOException ? e.Message : e.GetType().Name + ": " + e.Message;
            }
            finally
            {
                _done = true;
            }
        }
    }
}
