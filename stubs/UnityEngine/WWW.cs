// Part of the Unity engine stand-in: WWW, a real HTTP GET (or a file:// read) that a coroutine can wait for.
// UNITY_URL_MAP="FROM=TO" (e.g. "https://config.example/=http://127.0.0.1:6768/") rewrites a URL that
// starts with FROM before the GET, so a run can point a fixed address of the code at this machine.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool mDone;
        byte[] mBytes = new byte[0];
        string mError;

        public WWW(string url)
        {
            this.url = url;
            string[] map = (Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? string.Empty).Split(new[] { '=' }, 2);
            if (map.Length == 2 && map[0].Length > 0 && url.StartsWith(map[0]))
                this.url = map[1] + url.Substring(map[0].Length);
            Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                if (url.StartsWith("file://"))
                    mBytes = File.ReadAllBytes(url.Substring(7));
                else
                    using (HttpResponseMessage r = await sClient.GetAsync(url))
                    {
                        if (r.IsSuccessStatusCode)
                            mBytes = await r.Content.ReadAsByteArrayAsync();
                        else
                            mError = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            mDone = true;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return mDone; }
        }

        public float progress
        {
            get { return mDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !mDone; }
        }

        // null when the request worked.
        public string error
        {
            get { return mDone ? mError : null; }
        }

        public byte[] bytes
        {
            get { return mDone ? mBytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose()
        {
        }
    }
}
