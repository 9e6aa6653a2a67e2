// Stand-in for the Unity engine's WWW (UnityEngine): a real HTTP GET; GAME_SERVER_URL, when set, replaces the
// scheme, host and port of the requested URL so requests reach the local server stand-in; see README.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] data;
        string err;

        public WWW(string url)
        {
            string target = Redirect(url);
            Network.Begin();
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.GetAsync(target).ConfigureAwait(false))
                    {
                        data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { err = e.GetBaseException().Message; data = new byte[0]; }
                finally { Network.End(); }
            });
        }

        internal static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Uri u, s;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u) || !Uri.TryCreate(server, UriKind.Absolute, out s))
                return url;
            return s.GetLeftPart(UriPartial.Authority) + u.PathAndQuery;
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes { get { return isDone ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return isDone && data != null ? Encoding.UTF8.GetString(data) : ""; } }

        /// <summary>
        /// Does nothing here; Unity's Dispose aborts a download still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
