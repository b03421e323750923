using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The start command, as a person runs it: the player in a process of its own on a data folder,
/// once on a fresh folder and again on the same one.
/// </summary>
public class BootTests
{
	internal static string RunPlayer(string dataPath, string commands, out int exitCode, string backend = null)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GamePlayer.dll") + "\" --data \"" + dataPath + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.UseShellExecute = false;
		start.Environment["NCMB_DATA_PATH"] = backend ?? dataPath + "-ncmb";
		using (Process process = Process.Start(start))
		{
			if (commands != null) process.StandardInput.Write(commands);
			process.StandardInput.Close();
			var error = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			bool stopped = process.WaitForExit(240000);
			if (!stopped) process.Kill(true);
			Assert.True(stopped, "the player did not stop");
			exitCode = process.ExitCode;
			return output.Result + error.Result;
		}
	}

	internal static string Scenes(string output)
	{
		var scenes = new System.Text.StringBuilder();
		foreach (string line in output.Split('\n'))
		{
			if (line.StartsWith("scene: ")) scenes.Append(line.Trim().Substring(7)).Append(' ');
		}
		return scenes.ToString().Trim();
	}

	[Fact]
	public void ANewUserRunsTheTutorialRunToTheHomeScreenAndIsLoadedOnTheNextStart()
	{
		string data = Play.NewFolder();
		int exitCode;
		// The README's example: Title's error for a user with no Lobi account, Login, the name,
		// the tutorial run (it sets off), pause, retire.
		string first = RunPlayer(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "new-user.txt")), out exitCode);
		Assert.Equal(0, exitCode);
		Assert.Equal("Logo Title Login Title RunGameLoad RunGame GameMainLoad GameMain", Scenes(first));
		Assert.DoesNotContain("Exception", first);
		Assert.DoesNotContain("no object at", first);
		var meter = System.Text.RegularExpressions.Regex.Match(first, @"^(\d+)m$", System.Text.RegularExpressions.RegexOptions.Multiline);
		Assert.True(meter.Success && int.Parse(meter.Groups[1].Value) > 0, "the run never set off");

		// No commands: the saved user is loaded, so no name is asked for; GameMain's tutorial page
		// saved its progress, so the start goes to the home screen.
		string second = RunPlayer(data, null, out exitCode);
		Assert.Equal("Logo Title GameMainLoad GameMain", Scenes(second));
		Assert.DoesNotContain("tap:", second);
		Assert.DoesNotContain("Exception", second);
		Assert.Equal(0, exitCode);
	}

	// After the example, at GameMain: away and back (the reminders), then the back key and the quit popup's OK.
	[Fact]
	public void AwayTheRemindersAreScheduledAndTheQuitPopupsOkEndsThePlayer()
	{
		int exitCode;
		string output = RunPlayer(Play.NewFolder(), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "new-user.txt"))
			+ "pause on\npause off\nkey Escape\nframes 30\nclick UI Root(Popup)/Camera/Common2ButtonPopup(Clone)/OnTouchLeft\nuntil Title 1\n", out exitCode);
		// Five reminders scheduled away and cleared again; the player stopped before its next command.
		Assert.Contains("notify: cancelled 5", output);
		Assert.DoesNotContain("not reached", output);
		Assert.DoesNotContain("Exception", output);
		Assert.Equal(0, exitCode);
	}

	[Fact]
	public void AUserWithTutorialProgressStartsAtTheHomeScreenAndTheScenesKeepTheirHistory()
	{
		Play.BootToGameMain();

		Assert.Equal(new[] { "Logo", "Title", "GameMainLoad", "GameMain" }, StandInPlayer.GamePlayer.ScenesLoaded.ToArray());
		Assert.Equal("GameMainLoad", SceneBase.beforeSceneName.Peek());
		Assert.Equal(7, Play.User.Heart);   // the free hearts the server sends, none bought
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	// The menu looks up the roots of GameMain and the friend list: only a loaded scene's root is found.
	[Fact]
	public void TheMenuFindsOnlyTheSceneThatIsLoaded()
	{
		Play.BootToGameMain();
		// No friend list in GameMain: no friend request and its error, and GameMain stays the current scene.
		Assert.Equal(Controller.GAME_FLG.GAMEMAIN, Controller.getInstance().game_flg);
		Assert.IsNotType<Common1ButtonPopup>(PopupManager.Instance.GetCurrent());

		// No GameMain in Menu: Back from Notice goes back to Menu by the menu's history.
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/setting/OnTapListMenu", "Menu");
		Play.TapAndWait("MenuScene/OnTapNotice", "Notice");
		Play.TapAndWait("NoticeScene/OnTouchBack", "Menu");
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	// Each serialized field of a screen holds its own object: the header's figures (the shop's rows: JobTests).
	[Fact]
	public void EachFieldOfAScreenHoldsItsOwnWidget()
	{
		Play.BootToGameMain();
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 7, true);
		// Back to GameMain through the menu: the header shows the figures on arrival.
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/setting/OnTapListMenu", "Menu");
		Play.TapAndWait("MenuScene/OnTapBack", "GameMain");
		Assert.Contains("15,000", StandInPlayer.GamePlayer.Labels());
		Assert.Contains("7", StandInPlayer.GamePlayer.Labels());
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	// A wired list-menu button: the menu reads which button was tapped.
	[Fact]
	public void AListMenuButtonOpensItsScene()
	{
		Play.BootToGameMain();

		Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu"));

		Assert.True(StandInPlayer.GamePlayer.RunUntilScene("Summon", 300));
		Assert.Empty(UnityEngine.Host.Exceptions);
	}
}
