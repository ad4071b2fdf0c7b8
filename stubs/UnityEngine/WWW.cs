// Stand-in for Unity's WWW: fetches http(s) and file URLs for real. The setting WWW_MAP ("prefix=folder;...")
// maps an address prefix to a local folder, so that no run needs to leave the machine.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
            string local = Map(url);
            task = local != null ? Task.Run(() => File.ReadAllBytes(local)) : client.GetByteArrayAsync(url);
            // Unlike Unity's WWW, which returns at once, this blocks: files until they are read,
            // and http for up to 50 ms.
            try { task.Wait(local != null ? Timeout.InfiniteTimeSpan : TimeSpan.FromMilliseconds(50)); } catch (AggregateException) { }
        }

        static string Map(string url)
        {
            if (url.StartsWith("file://")) return url.Substring(7);
            foreach (string pair in (Environment.GetEnvironmentVariable("WWW_MAP") ?? "").Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && url.StartsWith(pair.Substring(0, eq))) return Path.Combine(pair.Substring(eq + 1), url.Substring(eq).TrimStart('/'));
            }
            return null;
        }

        public override bool keepWaiting => !isDone;
        public bool isDone => task.IsCompleted;
        public string error => task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        public void Dispose() { }
    }
}
