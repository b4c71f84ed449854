// Stand-in for UnityEngine's WWW: reads file:// and http(s):// URLs in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Task<byte[]> task;

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url));
        }

        private static async Task<byte[]> Fetch(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return await File.ReadAllBytesAsync(Uri.UnescapeDataString(url.Substring(7)));
            }
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                using HttpResponseMessage response = await http.GetAsync(url);
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return await response.Content.ReadAsByteArrayAsync();
            }
            throw new Exception("Unsupported URL: " + url);
        }

        public bool isDone => task.IsCompleted;

        /// <summary>
        /// Jumps from 0 to 1 on completion, unlike Unity's WWW, which reports fractional download
        /// progress.
        /// </summary>
        public float progress => task.IsCompleted ? 1 : 0;

        public string error => task.IsFaulted ? task.Exception.GetBaseException().Message : null;

        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];

        public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();

        public override bool keepWaiting => !isDone;

        /// <summary>
        /// Does not cancel the fetch, unlike Unity's WWW, which aborts the request.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
