// Stand-in for Unity's networking: WWW, WWWForm, UnityWebRequest and its download handlers, over
// HttpClient, with file:// URLs read from disk. Every http(s) request goes to the replacement
// server: the setting VOCA_SERVER (default http://127.0.0.1:8765) takes the place of the URL's
// scheme and host, and the path and query stay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>Carries out one request in the background; the frame loop polls it.</summary>
    internal sealed class HttpTransfer
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromMinutes(10) };
        volatile bool done;
        public byte[] data;
        public string error;
        public long responseCode;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public long received, expected = -1;

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : expected > 0 ? (float)received / expected : 0f; } }

        public static string ServerFor(string url)
        {
            Uri uri = new Uri(url);
            string server = (Environment.GetEnvironmentVariable("VOCA_SERVER") ?? "http://127.0.0.1:8765").TrimEnd('/');
            return server + uri.PathAndQuery;
        }

        public void Start(string method, string url, byte[] body, string contentType, Dictionary<string, string> requestHeaders)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        string path = Uri.UnescapeDataString(url.Substring(7));
                        if (File.Exists(path)) { data = File.ReadAllBytes(path); responseCode = 200; }
                        else error = "Cannot connect to destination host";
                        return;
                    }
                    HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), ServerFor(url));
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    if (requestHeaders != null)
                        foreach (var h in requestHeaders.Where(h => !h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                            msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead))
                    {
                        responseCode = (long)resp.StatusCode;
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(",", h.Value);
                        expected = resp.Content.Headers.ContentLength ?? -1;
                        using (Stream s = await resp.Content.ReadAsStreamAsync())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            byte[] buf = new byte[16384];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); received += n; }
                            data = ms.ToArray();
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                }
                finally
                {
                    done = true;
                }
            });
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, string, byte[]>> files = new List<Tuple<string, string, byte[]>>();
        readonly string boundary = "----form" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        /// <summary>
        /// The encoding argument is ignored in this stub, and values are always written as UTF-8,
        /// unlike Unity, which encodes the value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null) { files.Add(Tuple.Create(fieldName, fileName ?? "file.dat", contents)); }

        internal string ContentType { get { return files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary; } }

        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", ContentType } }; } }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
                MemoryStream ms = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields) Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item2 + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    ms.Write(f.Item3, 0, f.Item3.Length);
                    Write("\r\n");
                }
                Write("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpTransfer transfer = new HttpTransfer();
        Texture2D tex;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string type = headers != null && headers.TryGetValue("Content-Type", out string t) ? t : "application/x-www-form-urlencoded";
            transfer.Start(postData == null ? "GET" : "POST", url, postData, type, headers);
        }

        public override bool keepWaiting { get { return !transfer.isDone; } }
        public bool isDone { get { return transfer.isDone; } }
        public float progress { get { return transfer.progress; } }

        public string error
        {
            get
            {
                if (!transfer.isDone) return null;
                if (transfer.error != null) return transfer.error;
                return transfer.responseCode >= 400 ? transfer.responseCode + " " + (System.Net.HttpStatusCode)transfer.responseCode : null;
            }
        }

        public byte[] bytes { get { return transfer.data ?? new byte[0]; } }
        public string text { get { return transfer.data == null ? string.Empty : Encoding.UTF8.GetString(transfer.data); } }

        public Texture2D texture
        {
            get
            {
                if (tex == null && transfer.data != null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(transfer.data);
                }
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D target) { target.LoadImage(bytes); }

        /// <summary>
        /// The threeD, stream and audioType arguments are ignored in this stub, and the data is
        /// always decoded as MP3, unlike Unity, which decodes by the given audio type.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType = AudioType.MPEG)
        {
            return transfer.data == null ? null : AudioClip.FromMp3(Path.GetFileNameWithoutExtension(url), transfer.data);
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where disposing a WWW aborts the transfer and
        /// frees it; here the background request runs to its end.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        internal HttpTransfer transfer;
        readonly string method;
        readonly byte[] body;
        readonly string contentType;

        public string url { get; private set; }
        public DownloadHandler downloadHandler { get; set; }

        UnityWebRequest(string url, string method, byte[] body, string contentType, DownloadHandler handler)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            this.contentType = contentType;
            downloadHandler = handler;
            handler.request = this;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandler()); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, "HEAD", null, null, new DownloadHandler()); }
        public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, "POST", form.data, form.ContentType, new DownloadHandler()); }
        /// <summary>
        /// nonReadable is ignored in this stub, so the texture stays readable, unlike Unity, where
        /// true makes it unreadable from script.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable = false) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerTexture()); }
        /// <summary>
        /// audioType is ignored in this stub, and DownloadHandlerAudioClip.GetContent always
        /// decodes as MP3, unlike Unity, which decodes by the given type.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerAudioClip()); }
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerAssetBundle()); }

        public UnityWebRequestAsyncOperation Send()
        {
            // A second Send on the same request returns a new operation over the first transfer in
            // this stub, unlike Unity, which throws because the request was already sent.
            if (transfer == null)
            {
                transfer = new HttpTransfer();
                transfer.Start(method, url, body, contentType, null);
            }
            HttpTransfer t = transfer;
            return new UnityWebRequestAsyncOperation { doneCheck = () => t.isDone };
        }

        public bool isDone { get { return transfer != null && transfer.isDone; } }
        /// <summary>As in Unity 5: a system error (no connection, no file); HTTP error codes are not one.</summary>
        public bool isError { get { return isDone && transfer.error != null; } }
        public string error { get { return isDone ? transfer.error : null; } }
        public long responseCode { get { return transfer == null ? -1 : transfer.responseCode; } }
        public float downloadProgress { get { return transfer == null ? 0f : transfer.progress; } }
        public string GetResponseHeader(string name) { return transfer != null && transfer.headers.TryGetValue(name, out string v) ? v : null; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose aborts a request still in
        /// progress and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public class DownloadHandler
    {
        internal UnityWebRequest request;
        public byte[] data { get { return request.isDone ? request.transfer.data : null; } }
        public string text { get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler.data;
            if (d == null || d.Length == 0) return null;
            Texture2D tex = new Texture2D(2, 2);
            return tex.LoadImage(d) ? tex : null;
        }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public static AudioClip GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler.data;
            return d == null ? null : AudioClip.FromMp3(Path.GetFileNameWithoutExtension(new Uri(www.url).AbsolutePath), d);
        }
    }

    /// <summary>The app loads no asset bundles; there is none to give.</summary>
    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        public static AssetBundle GetContent(UnityWebRequest www) { return null; }
    }
}
