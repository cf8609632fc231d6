// Stand-in for Unity's asset loading: Resources (files under dataPath/Resources), AssetBundle (a plain-text format), WWW and WWWForm.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class AssetFile
    {
        /// <summary>
        /// Makes an asset from a file name and its text: .txt/.json a TextAsset, .png a Texture, .wav
        /// an AudioClip, .prefab a GameObject with the components its lines name ("Role canBlink=true").
        /// </summary>
        internal static Object Make(string fileName, string text)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                case ".json":
                    return new TextAsset { name = name, text = text };
                case ".png":
                    return new Texture { name = name };
                case ".wav":
                    return new AudioClip { name = name };
                case ".prefab":
                    GameObject go = new GameObject(name, false);
                    foreach (string line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[0])).First(t => t != null);
                        Component c = go.AddComponent(type);
                        foreach (string setting in parts.Skip(1))
                        {
                            string[] kv = setting.Split('=');
                            FieldInfo f = type.GetField(kv[0]);
                            f.SetValue(c, Convert.ChangeType(kv[1], f.FieldType, CultureInfo.InvariantCulture));
                        }
                    }
                    return go;
            }
            return null;
        }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                T asset = AssetFile.Make(file, File.ReadAllText(file)) as T;
                if (asset != null)
                    return asset;
            }
            return null;
        }

        /// <summary>All assets of the type in the folder, sorted by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => AssetFile.Make(f, File.ReadAllText(f)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, while Unity's unloads assets that nothing references and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    /// <summary>
    /// A bundle is a text file of sections, each opened by a line "=== name.ext" and holding that
    /// asset's text up to the next such line.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        internal AssetBundle(string text)
        {
            string file = null;
            StringBuilder body = new StringBuilder();
            foreach (string line in (text + "\n=== ").Replace("\r", "").Split('\n'))
            {
                if (line.StartsWith("=== "))
                {
                    if (file != null)
                        assets.Add(AssetFile.Make(file, body.ToString().TrimEnd('\n')));
                    file = line.Substring(4).Trim();
                    body.Clear();
                }
                else if (file != null)
                    body.Append(line).Append('\n');
            }
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return assets.OfType<T>().FirstOrDefault(a => a.name == name);
        }

        public Object[] LoadAllAssets()
        {
            return assets.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return assets.OfType<T>().ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, while Unity's frees the bundle and, given true, the objects
        /// loaded from it too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>File URLs (File:///..., any case, or plain paths) read the file; http URLs send the form by POST.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task request;
        string err;
        byte[] data = new byte[0];
        AssetBundle bundle;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                request = Task.Run(() => Send(url, form));
                return;
            }
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            if (File.Exists(path))
                data = File.ReadAllBytes(path);
            else
                err = "Couldn't open file " + path;
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    err = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e.Message;
            }
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }

        public string error { get { return isDone ? err : null; } }

        public byte[] bytes { get { return isDone ? data : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && err == null)
                    bundle = new AssetBundle(text);
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing in this stub, while Unity's disposes of the download and aborts it if it is
        /// still running.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
