// Stand-in for the Unity engine's web requests (UnityWebRequest, DownloadHandler, WWWForm): real HTTP, UNITY_WEB_BASE redirects every host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<string> _fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        internal string Body
        {
            get { return string.Join("&", _fields); }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Requests that take longer than 10 seconds fail here, ending with isError set and the
        /// exception's message in error. Unity's UnityWebRequest has no timeout unless one is set.
        /// </summary>
        static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        readonly HttpMethod _method;
        readonly string _url;
        readonly WWWForm _form;

        UnityWebRequest(HttpMethod method, string url, WWWForm form)
        {
            _method = method;
            _url = url;
            _form = form;
            downloadHandler = new DownloadHandler();
        }

        public bool isError { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(HttpMethod.Get, uri, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(HttpMethod.Post, uri, formData);
        }

        // The exchange is carried out at once (blocking); the returned operation is already done.
        public AsyncOperation Send()
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(_method, Target(_url));
                if (_form != null)
                {
                    request.Content = new StringContent(_form.Body, Encoding.UTF8, "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = _client.Send(request))
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
                {
                    downloadHandler._text = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                isError = true;
                error = e.Message;
            }
            AsyncOperation op = new AsyncOperation();
            op._isDone = true;
            return op;
        }

        static Uri Target(string url)
        {
            string webBase = Environment.GetEnvironmentVariable("UNITY_WEB_BASE");
            Uri uri = new Uri(url);
            if (string.IsNullOrEmpty(webBase))
            {
                return uri;
            }
            Uri b = new Uri(webBase);
            UriBuilder target = new UriBuilder(uri);
            target.Scheme = b.Scheme;
            target.Host = b.Host;
            target.Port = b.Port;
            return target.Uri;
        }

        // Nothing stays open after Send, so there is nothing to release.
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        internal string _text = "";

        public string text
        {
            get { return _text; }
        }
    }
}
