// Stand-in for the host (the Unity player): the start command. Boots the game and runs frames,
// reading commands from standard input (see the README).
using System;
using System.IO;
using UnityEngine;

namespace StandInPlayer
{
	public static class Program
	{
		const int AutoFrameLimit = 20000;

		static int reported;

		/// <summary>Prints the exceptions the game's code threw (the engine catches them, as Unity does) since the last report.</summary>
		static void ReportExceptions()
		{
			for (; reported < Host.Exceptions.Count; reported++)
			{
				Console.WriteLine("Exception: " + Host.Exceptions[reported]);
			}
		}

		public static int Main(string[] args)
		{
			string data = null;
			bool auto = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--auto") auto = true;
			}
			Host.Quiet = true;
			GamePlayer.Boot(GamePlayer.ResolveDataPath(data));
			string line = auto ? null : Console.In.ReadLine();
			if (line == null)
			{
				// No commands (no standard input, or --auto): run to the home screen.
				// The home screen, or the tutorial run where the code sends a new user.
				string reached = GamePlayer.PlayUntilScene(new[] { "GameMain", "RunGame" }, AutoFrameLimit);
				Console.WriteLine(reached != null ? "reached " + reached : "stopped in " + GamePlayer.CurrentScene);
				ReportExceptions();
				return reached != null && Host.Exceptions.Count == 0 ? 0 : 1;
			}
			for (; line != null; line = Console.In.ReadLine())
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				switch (words[0])
				{
				case "frames":
					Host.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1);
					break;
				case "until":
					if (words.Length < 2) { Console.WriteLine("usage: until SCENE [N]"); break; }
					bool ok = GamePlayer.RunUntilScene(words[1], words.Length > 2 ? int.Parse(words[2]) : 3000);
					Console.WriteLine(ok ? "at " + words[1] : "not reached; at " + GamePlayer.CurrentScene);
					break;
				case "click":
					string path = line.Trim().Substring(5).Trim();
					if (!GamePlayer.Click(path)) Console.WriteLine("no object at " + path);
					break;
				case "hit":
					string target = line.Trim().Substring(3).Trim();
					if (!GamePlayer.Hit(target)) Console.WriteLine("no object at " + target);
					break;
				case "drag":
					float dx, dy;
					if (words.Length < 4 || !float.TryParse(words[words.Length - 2], out dx) || !float.TryParse(words[words.Length - 1], out dy)) { Console.WriteLine("usage: drag PATH DX DY"); break; }
					string dragged = string.Join(" ", words, 1, words.Length - 3);
					if (!GamePlayer.Drag(dragged, dx, dy)) Console.WriteLine("no object at " + dragged);
					break;
				case "tap":
					GamePlayer.TapScreen();
					break;
				case "type":
					if (!GamePlayer.TypeText(line.Trim().Substring(4).Trim())) Console.WriteLine("no input at the start of " + line.Trim());
					break;
				case "key":
					KeyCode key;
					if (words.Length > 1 && Enum.TryParse(words[1], out key)) GamePlayer.Key(key);
					else Console.WriteLine("usage: key NAME (a KeyCode, e.g. Escape)");
					break;
				case "pause":
					if (words.Length > 1 && (words[1] == "on" || words[1] == "off")) Host.ApplicationPause(words[1] == "on");
					else Console.WriteLine("usage: pause on|off");
					break;
				case "labels":
					foreach (string text in GamePlayer.Labels()) Console.WriteLine(text);
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: frames N | until SCENE [N] | click PATH | hit PATH | drag PATH DX DY | tap | type PATH [TEXT] | key NAME | pause on|off | labels | quit");
					break;
				}
				ReportExceptions();
				// The game's Application.Quit (the quit popup's OK) ends the player.
				if (Host.HasQuit) return 0;
			}
			return 0;
		}
	}
}
