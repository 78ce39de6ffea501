// Stand-in for UnityEngine.WWW and UnityEngine.Caching (Unity engine): a real HTTP GET made in
// the background; coroutines that yield a WWW wait until isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient();
        private volatile bool _done;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await Client.GetAsync(url);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                _done = true;
            });
        }

        public bool isDone => _done;

        /// <summary>Null on success, else what went wrong (also a non-2xx status).</summary>
        public string error { get; private set; }

        public byte[] bytes { get; private set; }

        public string text => bytes == null ? null : TextAsset.Decode(bytes);

        /// <summary>A new texture from the body (2×2 if the body is not an image).</summary>
        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                if (bytes != null) texture.LoadImage(bytes);
                return texture;
            }
        }
    }

    public static class Caching
    {
        /// <summary>True: there is no download cache to prepare here.</summary>
        public static bool ready = true;
    }
}
