// Stand-in for UnityEngine's legacy WWW and WWWForm (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        bool done;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Host.Url(url));
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers) Web.AddHeader(req, h.Key, h.Value);
            // With Host.Speed at 0, the request finishes inside the constructor, so keepWaiting is
            // false at once; Unity's WWW never completes while it is being constructed.
            Web.Start(req, r =>
            {
                text = Encoding.UTF8.GetString(r.body);
                error = r.error ?? (r.code >= 200 && r.code < 300 ? null : r.code + " " + (System.Net.HttpStatusCode)r.code);
                done = true;
            });
        }

        public string text { get; private set; } = "";
        public string error { get; private set; }
        public override bool keepWaiting => !done;
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }
}
