// Stand-in for Unity (UnityEngine): Application, Time, Debug and PlayerPrefs — the player settings, the frame
// clock (a fixed 1/30 s a frame), logging and the preference store (a file under Host.DataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Host.DataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.GetFullPath(Path.Combine(Host.ResourcesRoot, "..", "StreamingAssets")); }
		}

		public static string temporaryCachePath
		{
			get {
				string p = Path.Combine(Host.DataPath, "Cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>
		/// Unlike Unity, where platform is read-only and reports the device the player runs on,
		/// this stub starts as Android and any code can set it.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Set by a test to simulate no network; the default is a reachable carrier network.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name)
		{
			Host.RequestSceneLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Host.RequestSceneLoad(name, true);
		}

		public static string loadedLevelName
		{
			get { return Host.CurrentScene ?? ""; }
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded in Host.OpenedUrls; unlike Unity, no browser or other app
			// is opened.
			Host.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Host.ApplicationQuit();
		}
	}

	public static class Time
	{
		/// <summary>The length of one frame in unscaled seconds.</summary>
		public const float FrameLength = 1f / 30f;

		private static float s_timeScale = 1f;
		private static float s_fixedDeltaTime = 0.02f;
		internal static bool InFixedStep;

		public static float deltaTime
		{
			// This is a fixed 1/30 s times timeScale, or fixedDeltaTime inside a fixed step, where
			// Unity measures the real length of the last frame; with timeScale 0.5 it gives about
			// 0.0167 s.
			get { return InFixedStep ? s_fixedDeltaTime : FrameLength * s_timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return FrameLength; }
		}

		private static double s_time;
		private static double s_unscaledTime;

		public static float time
		{
			get { return (float)s_time; }
		}

		internal static double timeExact
		{
			get { return s_time; }
		}

		public static float unscaledTime
		{
			get { return (float)s_unscaledTime; }
		}

		/// <summary>The frame clock's unscaled seconds: runs are deterministic, one frame = 1/30 s.</summary>
		public static float realtimeSinceStartup
		{
			get { return unscaledTime; }
		}

		public static float timeScale
		{
			get { return s_timeScale; }
			set {
				if (value < 0f) {
					throw new ArgumentException("Time.timeScale must be non-negative");
				}
				s_timeScale = value;
			}
		}

		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value; }
		}

		public static int frameCount
		{
			get { return Host.FrameCount; }
		}

		internal static void AdvanceFrame()
		{
			s_time += (1.0 / 30.0) * s_timeScale;
			s_unscaledTime += 1.0 / 30.0;
		}

		internal static void ResetClock()
		{
			s_time = 0.0;
			s_unscaledTime = 0.0;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
		}
	}

	public static class Debug
	{
		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Write("", Text(message));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", Text(message));
		}

		public static void LogError(object message)
		{
			WriteError("Error: " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			WriteError("Exception: " + exception);
		}

		private static void Write(string prefix, string text)
		{
			// Messages reach only Host.Log, and nothing is written while it is null, unlike Unity,
			// which always records them in its log.
			TextWriter w = Host.Log;
			if (w != null) {
				lock (w) {
					w.WriteLine(prefix + text);
				}
			}
		}

		private static void WriteError(string text)
		{
			Write("", text);
			if (!Host.Quiet) {
				Console.Error.WriteLine(text);
			}
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;
		private static string s_file;

		private static Dictionary<string, object> Values
		{
			get {
				if (s_values == null) {
					Load();
				}
				return s_values;
			}
		}

		private static bool s_dirty;

		internal static void Unload()
		{
			Flush();
			s_values = null;
		}

		/// <summary>Writes pending changes (the end of each frame, quit, a change of Host.DataPath).</summary>
		internal static void Flush()
		{
			if (s_dirty && s_values != null) {
				Save();
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(Host.DataPath, "playerprefs.json"); }
		}

		private static void Load()
		{
			s_values = new Dictionary<string, object>();
			s_file = FilePath;
			if (!File.Exists(s_file)) {
				return;
			}
			foreach (string raw in File.ReadAllLines(s_file, Encoding.UTF8)) {
				// one entry a line: "key": {"t":"i|f|s","v":...},
				string line = raw.Trim();
				if (!line.StartsWith("\"")) {
					continue;
				}
				int pos = 0;
				string key = ReadString(line, ref pos);
				int t = line.IndexOf("\"t\":\"", pos, StringComparison.Ordinal);
				if (t < 0) {
					continue;
				}
				char kind = line[t + 5];
				int v = line.IndexOf("\"v\":", t, StringComparison.Ordinal) + 4;
				if (kind == 's') {
					s_values[key] = ReadString(line, ref v);
				} else {
					int end = line.IndexOf('}', v);
					string num = line.Substring(v, end - v).Trim();
					if (kind == 'i') {
						s_values[key] = int.Parse(num, CultureInfo.InvariantCulture);
					} else {
						s_values[key] = float.Parse(num, CultureInfo.InvariantCulture);
					}
				}
			}
		}

		private static string ReadString(string s, ref int pos)
		{
			int start = s.IndexOf('"', pos) + 1;
			StringBuilder sb = new StringBuilder();
			int i = start;
			for (; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					switch (n) {
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'u':
							sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
							i += 4;
							break;
						default: sb.Append(n); break;
					}
				} else if (c == '"') {
					break;
				} else {
					sb.Append(c);
				}
			}
			pos = i + 1;
			return sb.ToString();
		}

		private static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s) {
				switch (c) {
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20) {
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						} else {
							sb.Append(c);
						}
						break;
				}
			}
			return sb.Append('"').ToString();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder("{\n");
			foreach (KeyValuePair<string, object> kv in Values) {
				sb.Append(Quote(kv.Key)).Append(": {\"t\":\"");
				if (kv.Value is int) {
					sb.Append("i\",\"v\":").Append(((int)kv.Value).ToString(CultureInfo.InvariantCulture));
				} else if (kv.Value is float) {
					sb.Append("f\",\"v\":").Append(((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
				} else {
					sb.Append("s\",\"v\":").Append(Quote((string)kv.Value));
				}
				sb.Append("},\n");
			}
			sb.Append("}\n");
			File.WriteAllText(s_file ?? FilePath, sb.ToString(), new UTF8Encoding(false));
			s_dirty = false;
		}
	}
}
