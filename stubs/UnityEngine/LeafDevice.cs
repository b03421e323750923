// Stand-in for Unity (UnityEngine): the device side — Screen, Input (no touches unless the host sends them),
// SystemInfo, Handheld, platform/reachability enums and the immediate-mode GUI calls (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	/// <summary>The screen: a portrait phone of 640x1136 until SetResolution changes it.</summary>
	public static class Screen
	{
		private static int s_Width = 640;
		private static int s_Height = 1136;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		/// <summary>Every SetResolution call (width, height, fullscreen, refresh rate), for the host to inspect.</summary>
		public static readonly List<Resolution> ResolutionRequests = new List<Resolution>();

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Resolution r = new Resolution();
			r.width = width;
			r.height = height;
			r.refreshRate = preferredRefreshRate;
			ResolutionRequests.Add(r);
			if (width > 0) s_Width = width;
			if (height > 0) s_Height = height;
		}

		/// <summary>Stand-in only: back to the default screen.</summary>
		public static void ResetForHost()
		{
			s_Width = 640;
			s_Height = 1136;
			orientation = ScreenOrientation.Portrait;
			autorotateToLandscapeLeft = false;
			autorotateToLandscapeRight = false;
			ResolutionRequests.Clear();
		}
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		LeftShift = 304,
		LeftControl = 306,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	/// <summary>
	/// Input as the host supplies it. Nothing is pressed or touched unless the player or a test calls the stand-in-only
	/// methods (SetTouches, SimulateMouse, SimulateKey, ...). Those are made between frames and count for the next frame:
	/// a press or release shows as ...Down/...Up during that one frame; touches last that one frame.
	/// </summary>
	public static class Input
	{
		private static Touch[] s_Touches = new Touch[0];
		private static int s_TouchFrame = -1;
		private static Vector3 s_MousePosition;
		private static readonly Dictionary<KeyCode, bool> s_Held = new Dictionary<KeyCode, bool>();
		private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		private static int NextFrame { get { return Time.frameCount + 1; } }

		// ---- stand-in only: what the host sends ----

		/// <summary>Stand-in only: the touches of the next frame (none on the frames after).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
			s_TouchFrame = NextFrame;
			// The touch-gesture plugin hears of each finger that goes down.
			foreach (Touch touch in s_Touches)
			{
				if (touch.phase == TouchPhase.Began) Gesture.TouchDown(touch.position);
			}
		}

		/// <summary>Stand-in only: moves the mouse and sets button 0 pressed or released for the next frame.</summary>
		public static void SimulateMouse(Vector3 position, bool buttonDown)
		{
			s_MousePosition = position;
			SimulateKey(KeyCode.Mouse0, buttonDown);
		}
		public static void SimulateMouse(Vector3 position) { s_MousePosition = position; }

		/// <summary>Stand-in only: presses or releases a key from the next frame on.</summary>
		public static void SimulateKey(KeyCode key, bool down)
		{
			bool was;
			s_Held.TryGetValue(key, out was);
			if (was == down) return;
			s_Held[key] = down;
			if (down) s_DownFrame[key] = NextFrame; else s_UpFrame[key] = NextFrame;
		}

		/// <summary>Stand-in only: nothing pressed, no touches.</summary>
		public static void ResetInputAxes()
		{
			s_Touches = new Touch[0];
			s_TouchFrame = -1;
			s_Held.Clear();
			s_DownFrame.Clear();
			s_UpFrame.Clear();
			s_Axes.Clear();
		}

		public static bool GetKey(KeyCode key) { bool b; return s_Held.TryGetValue(key, out b) && b; }
		public static bool GetKeyDown(KeyCode key) { int f; return s_DownFrame.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { int f; return s_UpFrame.TryGetValue(key, out f) && f == Time.frameCount; }

		// Unity's default input manager: Fire1 = left ctrl / mouse 0, Fire2 = left alt / mouse 1,
		// Fire3 = left shift / mouse 2, Jump = space, Submit = return, Cancel = escape.
		private static KeyCode[] ButtonKeys(string buttonName)
		{
			switch (buttonName)
			{
				case "Fire1": return new KeyCode[] { KeyCode.LeftControl, KeyCode.Mouse0 };
				case "Fire2": return new KeyCode[] { KeyCode.LeftAlt, KeyCode.Mouse1 };
				case "Fire3": return new KeyCode[] { KeyCode.LeftShift, KeyCode.Mouse2 };
				case "Jump": return new KeyCode[] { KeyCode.Space };
				case "Submit": return new KeyCode[] { KeyCode.Return, KeyCode.Space };
				case "Cancel": return new KeyCode[] { KeyCode.Escape };
			}
			throw new ArgumentException("Input Button " + buttonName + " is not setup.");
		}
		public static bool GetButtonDown(string buttonName) { foreach (KeyCode k in ButtonKeys(buttonName)) if (GetKeyDown(k)) return true; return false; }
		public static bool GetButtonUp(string buttonName) { foreach (KeyCode k in ButtonKeys(buttonName)) if (GetKeyUp(k)) return true; return false; }
	}

	/// <summary>Device information from the machine the stand-in runs on.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + RuntimeInformation.FrameworkDescription; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	/// <summary>Phone features: calls are recorded for the host to inspect; nothing vibrates or plays.</summary>
	public static class Handheld
	{
		public static readonly List<string> MoviesPlayed = new List<string>();

		/// <summary>Records the movie; true when its file exists (a path under StreamingAssets, as Unity reads it, or a full path).</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor)
		{
			if (string.IsNullOrEmpty(path)) return false;
			MoviesPlayed.Add(path);
			if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) return true;
			try
			{
				if (Path.IsPathRooted(path)) return File.Exists(path);
				return File.Exists(Path.Combine(Application.streamingAssetsPath, path));
			}
			catch (Exception)
			{
				return false;
			}
		}

		internal static void ResetForHost()
		{
			MoviesPlayed.Clear();
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	/// <summary>Immediate-mode layout GUI: nothing is drawn, so no button is ever pressed.</summary>
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}

namespace UnityEngine
{
	/// <summary>Stand-in only: returns the device-side state (input, screen, recorded phone calls) to its start,
	/// for Host.Reset to call.</summary>
	internal static class LeafState
	{
		internal static void Reset()
		{
			Input.ResetInputAxes();
			Input.SimulateMouse(Vector3.zero);
			Screen.ResetForHost();
			Handheld.ResetForHost();
		}
	}
}
