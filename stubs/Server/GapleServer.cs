// Stand-in for the game's backend server, the Play Games room relay, Facebook Graph pictures and the imgur upload (HTTP on 127.0.0.1).
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class GapleServer
{
    static HttpListener listener;
    internal static int Port;
    static readonly object gate = new object();
    static readonly JsonSerializerOptions jsonOpt = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static int Start(int port)
    {
        Stop();
        if (port == 0)
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
        }
        Port = port;
        Backend.Reset();
        Relay.Reset();
        Pictures.Reset();
        var l = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + port + "/");
        l.Start();
        listener = l;
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = await l.GetContextAsync(); } catch { return; }
                _ = Task.Run(() => Serve(c));
            }
        });
        return port;
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    static void Serve(HttpListenerContext c)
    {
        Answer a;
        try
        {
            var f = Form(c.Request.Url.Query.TrimStart('?'));
            if (c.Request.HasEntityBody)
                using (var r = new StreamReader(c.Request.InputStream))
                    foreach (var kv in Form(r.ReadToEnd())) f[kv.Key] = kv.Value;
            var s = c.Request.Url.AbsolutePath.Trim('/').Split('/');
            lock (gate)
            {
                a = s[0] == "rt" ? Relay.Handle(s.Length > 1 ? s[1] : "", f)
                    : s[0] == "graph" ? Pictures.Graph(f)
                    : s[0] == "imgur" ? Pictures.Imgur(s, f)
                    : Backend.Handle(s, f);
            }
        }
        catch (Exception e)
        {
            a = Text(500, "text/plain", e.Message);
        }
        try
        {
            c.Response.StatusCode = a.Status;
            c.Response.ContentType = a.Type;
            c.Response.ContentLength64 = a.Body.Length;
            c.Response.OutputStream.Write(a.Body);
            c.Response.Close();
        }
        catch { }
    }

    static Dictionary<string, string> Form(string s)
    {
        var f = new Dictionary<string, string>();
        foreach (var p in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int i = p.IndexOf('=');
            if (i < 0) f[WebUtility.UrlDecode(p)] = "";
            else f[WebUtility.UrlDecode(p.Substring(0, i))] = WebUtility.UrlDecode(p.Substring(i + 1));
        }
        return f;
    }

    internal static string S(Dictionary<string, string> f, string k) => f.TryGetValue(k, out var v) ? v : "";
    internal static int I(Dictionary<string, string> f, string k) => int.TryParse(S(f, k), out var n) ? n : 0;
    internal static string Time(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    internal static Answer Json(object o, int status = 200) => Text(status, "application/json", JsonSerializer.Serialize(o, jsonOpt));
    internal static Answer Text(int status, string type, string s) => new Answer(status, type, Encoding.UTF8.GetBytes(s));
    internal static Answer NotFound() => Text(404, "text/plain", "not found");
}

record Answer(int Status, string Type, byte[] Body);
