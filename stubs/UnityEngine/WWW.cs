// Stand-in for the engine's WWW: a real HTTP GET (HttpClient) that a coroutine can wait for.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        string body = "", failure;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(url))
                    {
                        body = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone => done;

        public override bool keepWaiting => !done;

        public string text => done ? body : "";

        public string error => done ? failure : null;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        /// <summary>
        /// Does nothing here, while the engine's WWW releases its request and stops a download that
        /// is still running.
        /// </summary>
        public void Dispose() { }
    }
}
