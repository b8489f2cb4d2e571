// Stand-in for UnityEngine.Networking (UnityWebRequest, download handlers, UNet's NetworkBehaviour): real HTTP through one HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    static class Web
    {
        internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        // Sends one request; code is 0 and error set when no answer came.
        internal static (long code, byte[] body, string error) Send(HttpRequestMessage req)
        {
            try
            {
                using (var res = Client.Send(req))
                    return ((long)res.StatusCode, res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult(), null);
            }
            catch (Exception e)
            {
                return (0, new byte[0], e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host");
            }
        }

        // Runs the request inside the call when Host.Speed is 0, else in the background; done runs on the main thread.
        internal static void Start(HttpRequestMessage req, Action<(long code, byte[] body, string error)> done)
        {
            if (Host.Speed == 0) done(Send(req));
            else Task.Run(() => { var r = Send(req); Host.Post(() => done(r)); });
        }

        internal static void AddHeader(HttpRequestMessage req, string name, string value)
        {
            if (!req.Headers.TryAddWithoutValidation(name, value) && req.Content != null)
            {
                req.Content.Headers.Remove(name);
                req.Content.Headers.TryAddWithoutValidation(name, value);
            }
        }

        internal static string Text(string url, Dictionary<string, string> form = null)
        {
            var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) req.Content = new FormUrlEncodedContent(form);
            var r = Send(req);
            if (r.code != 200) throw new HttpRequestException(r.error ?? "HTTP " + r.code);
            return Encoding.UTF8.GetString(r.body);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly HttpRequestMessage req;

        UnityWebRequest(HttpMethod method, string url, DownloadHandler handler)
        {
            // Host.Url rewrites some public API addresses to ServerAddr before the request is
            // built, whereas Unity sends to the URL exactly as given.
            req = new HttpRequestMessage(method, Host.Url(url));
            downloadHandler = handler;
        }

        public DownloadHandler downloadHandler { get; }
        public long responseCode { get; private set; }
        public bool isError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, new DownloadHandler());
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(HttpMethod.Get, uri, new DownloadHandlerTexture());

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var w = new UnityWebRequest(HttpMethod.Post, uri, new DownloadHandler());
            w.req.Content = new ByteArrayContent(formData.data);
            Web.AddHeader(w.req, "Content-Type", "application/x-www-form-urlencoded");
            return w;
        }

        public void SetRequestHeader(string name, string value) => Web.AddHeader(req, name, value);

        /// <summary>
        /// With Host.Speed at 0, the reply is already stored and isDone is already set when Send
        /// returns; in Unity the request always finishes on a later frame.
        /// </summary>
        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            Web.Start(req, r =>
            {
                responseCode = r.code;
                downloadHandler.data = r.body;
                error = r.error;
                isError = r.error != null;
                op.isDone = true;
            });
            return op;
        }

        public void Dispose() => req.Dispose();
    }

    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        // A blank texture of the PNG's size (read from its IHDR); 8x8 like Unity's error texture when it is no PNG.
        public static Texture2D GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler.data;
            // Only PNG is recognised here, so a JPEG, which Unity's texture handler decodes, also
            // gives the 8x8 texture, and no pixels are ever decoded.
            if (d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return new Texture2D(8, 8);
            return new Texture2D(d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This is always false, while UNet sets it to true on the local client's own player
        /// object.
        /// </summary>
        public bool isLocalPlayer => false;
    }
}
