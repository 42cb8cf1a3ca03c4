// Stand-in for Unity's engine (UnityEngine): WWW, WWWForm and AssetBundle. WWW is real HTTP; the
// WWW_SERVER setting sends every http/https URL to that server with the same path and query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        /// <summary>
        /// Every request gives up after 30 seconds and reports the timeout through error, while
        /// Unity's WWW has no timeout of its own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] data;
        string failure;
        AssetBundle bundle;
        public readonly string url;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(() => Fetch(form));
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    data = File.ReadAllBytes(url.Substring(7));
                    return;
                }
                string target = url;
                string server = Environment.GetEnvironmentVariable("WWW_SERVER");
                if (!string.IsNullOrEmpty(server)) target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(target)
                    : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
                data = new byte[0];
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>
        /// Reading error, bytes, text or assetBundle blocks the caller until the request ends,
        /// whereas Unity's WWW never waits here and gives an empty bytes array before the download
        /// is done.
        /// </summary>
        public string error { get { task.Wait(); return failure; } }
        public byte[] bytes { get { task.Wait(); return data; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle
        {
            get { if (bundle == null && error == null) bundle = new AssetBundle(text); return bundle; }
        }
    }

    /// <summary>Stand-in bundle format: UTF-8 text, one asset name a line; assets come from the registry.</summary>
    public class AssetBundle : Object
    {
        readonly HashSet<string> names = new HashSet<string>();
        internal AssetBundle(string listing)
        {
            foreach (string line in listing.Split('\n')) if (line.Trim().Length > 0) names.Add(line.Trim());
        }
        public Object LoadAsset(string name)
        {
            return names.Contains(name) && Host.assets.TryGetValue(name, out Object asset) ? asset : null;
        }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }
    }
}
