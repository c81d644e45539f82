// Stand-in for Unity 4's UnityEngine.WWW: a real HTTP GET in the background (HttpClient honours http_proxy).
// A coroutine that yields it resumes once isDone.
namespace UnityEngine
{
    public class WWW
    {
        private static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(30) };

        private volatile bool done;
        private string body = string.Empty;
        private string failure;
        private readonly System.Threading.Tasks.Task request;

        public WWW(string url)
        {
            request = System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (System.Net.Http.HttpResponseMessage response = await client.GetAsync(url))
                    {
                        body = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (System.Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }

        // The engine waits for the answer before the yielding coroutine's next step, so simulated
        // frames, which run faster than the network, see the request done.
        internal bool Finish()
        {
            request.Wait();
            return done;
        }

        // Null on success, else what went wrong.
        public string error { get { return done ? failure : null; } }

        public string text { get { return done ? body : string.Empty; } }
    }
}
