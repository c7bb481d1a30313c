// Stand-in for the Unity engine: the old web request class; a real HTTP GET that a coroutine can wait on.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data;
        string failure;
        volatile bool done;

        // Starts the request; the answer arrives in the background while the game runs on.
        public WWW(string url) { Task.Run(() => Get(url)); }

        async Task Get(string url)
        {
            try
            {
                using (var response = await client.GetAsync(url, cancel.Token))
                {
                    data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public override bool keepWaiting { get { return !done; } }

        public bool isDone { get { return done; } }

        // Null while running and after a success.
        public string error { get { return done ? failure : null; } }

        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

        // The answer as UTF-8 text; empty until the request is done.
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public void Dispose() { cancel.Cancel(); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
