// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET (or POST of the raw bytes) on a background task.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        /// <summary>
        /// A ten-second timeout, which Unity's WWW lacks.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly Task request;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            request = Fetch(postData);
        }

        async Task Fetch(byte[] postData)
        {
            try
            {
                HttpResponseMessage response;
                if (postData == null) response = await client.GetAsync(url).ConfigureAwait(false);
                else
                {
                    ByteArrayContent body = new ByteArrayContent(postData);
                    body.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, body).ConfigureAwait(false);
                }
                m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) m_Error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone => request.IsCompleted;
        public string error => isDone ? m_Error : null;
        public byte[] bytes => isDone ? m_Bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        // A blank placeholder named after the URL (art is not drawn here).
        public Texture texture => new Texture { name = url };

        // A coroutine yielding this resumes once the response is in (the engine waits for it: no lost frames).
        internal void WaitForResponse() => request.Wait();

        /// <summary>
        /// Empty, so the request runs on; Unity's Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
