// Stand-in for Unity's WWW, WWWForm, AssetBundle and Caching (not Unity). WWW makes real HTTP requests
// with .NET's HttpClient, which goes through http_proxy when it is set. In this stand-in an asset bundle
// file lists one scene name a line; its scenes become loadable as empty scenes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWW : YieldInstruction, IDisposable {
		static readonly HttpClient client = new HttpClient();
		internal static List<WWW> pending = new List<WWW>();
		byte[] data = new byte[0];
		string failure;
		volatile bool done;
		AssetBundle bundle;

		WWW() {}
		public WWW(string url) : this(url, null, null) {}
		public WWW(string url, WWWForm form) : this(url, form, null) {}
		WWW(string url, WWWForm form, string cacheKey) {
			pending.Add(this);
			Task.Run(() => Fetch(url, form, cacheKey));
		}

		async Task Fetch(string url, WWWForm form, string cacheKey) {
			try {
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				else data = body;
			} catch (Exception e) {
				failure = e.Message;
			}
			if (failure == null && cacheKey != null) Caching.files[cacheKey] = data;
			done = true;
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1 : 0; } }
		public string error { get { return failure; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { return new Texture2D { bytes = data }; } }
		public void Dispose() { data = new byte[0]; }
		public AssetBundle assetBundle {
			get {
				if (!done || failure != null) return null;
				if (bundle == null) {
					bundle = new AssetBundle();
					foreach (string line in text.Split('\n')) if (line.Trim() != string.Empty) Engine.bundleScenes.Add(line.Trim());
				}
				return bundle;
			}
		}

		// A cached version is answered from the cache; a download is cached by version once it succeeds.
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			byte[] cached;
			if (Caching.files.TryGetValue(url + "#" + version, out cached)) return new WWW { data = cached, done = true };
			return new WWW(url, null, url + "#" + version);
		}
	}

	public class WWWForm {
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
	}

	public class AssetBundle : Object {}

	public static class Caching {
		internal static ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
		public static bool IsVersionCached(string url, int version) { return files.ContainsKey(url + "#" + version); }
		public static bool CleanCache() { files.Clear(); return true; }
	}
}
