// Stand-in for Unity's WWW and WWWForm: real HTTP; hosts named *.example go to GAME_SERVER_URL (path and query kept).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        string err;
        byte[] data = new byte[0];

        public string url { get; }
        public bool isDone => done;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !done;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Send(form));
        }

        async Task Send(WWWForm form)
        {
            try
            {
                var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Rewrite(url));
                if (form != null)
                {
                    req.Content = new ByteArrayContent(form.data);
                    req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(form.headers["Content-Type"]);
                }
                using var res = await http.SendAsync(req);
                data = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) err = "HTTP " + (int)res.StatusCode;
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }

        static string Rewrite(string url)
        {
            var u = new Uri(url);
            if (!u.Host.EndsWith(".example")) return url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080";
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        public void Dispose() { }
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }
}
