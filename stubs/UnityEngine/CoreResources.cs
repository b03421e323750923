// Stand-in for Unity (UnityEngine): Resources, TextAsset, AsyncOperation and ResourceRequest — assets loaded from the
// Resources folder beside the binaries (a TextAsset per file); prefabs no file holds come back as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] m_bytes;
		private string m_text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_text = text ?? "";
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		public string text
		{
			get {
				if (m_text == null) {
					m_text = DecodeText(m_bytes);
				}
				return m_text;
			}
		}

		internal static string DecodeText(byte[] data)
		{
			if (data == null) {
				return "";
			}
			// Skips a UTF-8 byte order mark, as Unity does.
			if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF) {
				return Encoding.UTF8.GetString(data, 3, data.Length - 3);
			}
			return Encoding.UTF8.GetString(data);
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone = true;

		public bool isDone
		{
			get { return m_isDone; }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;

		public Object asset
		{
			get { return m_asset; }
		}
	}

	public sealed class Resources
	{
		private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_cache.Clear();
		}

		/// <summary>The file under Host.ResourcesRoot for a path given without extension, or null.</summary>
		internal static string FindFile(string path)
		{
			string root = Host.ResourcesRoot;
			string full = Path.Combine(root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (string.IsNullOrEmpty(stem) || !Directory.Exists(dir)) {
				return null;
			}
			string[] exts = { ".txt", ".csv", ".json", ".bytes", ".xml", ".tsv", ".html", ".htm", ".yaml" };
			foreach (string ext in exts) {
				if (File.Exists(full + ext)) {
					return full + ext;
				}
			}
			foreach (string f in Directory.GetFiles(dir, stem + ".*")) {
				if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta", StringComparison.Ordinal)) {
					return f;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) {
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + ":" + path;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && Object.IsAlive(cached)) {
				return cached;
			}
			Object result = null;
			if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type)) {
				string file = FindFile(path);
				if (file != null) {
					result = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				}
			}
			if (result == null && !typeof(TextAsset).IsAssignableFrom(type)) {
				// A path with no matching file gives a blank placeholder in this stub for any type
				// that isn't TextAsset, unlike Unity, which returns null for a missing asset.
				result = Placeholders.ForResource(path, type);
			}
			if (result != null) {
				s_cache[key] = result;
			}
			return result;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			// The load runs synchronously here, so the request is already done when it is
			// returned, unlike Unity, where a ResourceRequest completes over later frames.
			r.m_asset = Load(path, type);
			r.m_isDone = true;
			return r;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded in this stub, and the returned operation is already done, unlike
			// Unity, which frees unreferenced assets.
			return new AsyncOperation();
		}
	}
}
