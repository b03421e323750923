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
	const string ErrorOk = "click UI Root(Popup)/Camera/Common1ButtonPopup(Clone)/OnTouch";
	const string NameOk = "click UI Root(Popup)/Camera/InputNamePopup(Clone)/OnTouchOkButton";

	static string RunPlayer(string dataPath, string commands, out int exitCode)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GamePlayer.dll") + "\" --data \"" + dataPath + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.UseShellExecute = false;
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

	static string Scenes(string output)
	{
		var scenes = new System.Text.StringBuilder();
		foreach (string line in output.Split('\n'))
		{
			if (line.StartsWith("scene: ")) scenes.Append(line.Trim().Substring(7)).Append(' ');
		}
		return scenes.ToString().Trim();
	}

	[Fact]
	public void ANewUserIsMadeAndSentToTheTutorialRunAndIsLoadedOnTheNextStart()
	{
		string data = Play.NewFolder();
		int exitCode;
		// Title's error for a user with no Lobi account: its popup, then a tap on the screen; Login
		// makes the user; back in Title the name popup, then the popup that shows the name taken.
		string first = RunPlayer(data, "until Title\nframes 100\n" + ErrorOk + "\nframes 60\ntap\nuntil Login\nuntil Title\nframes 200\n"
			+ NameOk + "\nframes 100\n" + NameOk + "\nuntil RunGame 3000\nframes 300\nquit\n", out exitCode);
		Assert.Equal(0, exitCode);
		Assert.Equal("Logo Title Login Title RunGameLoad RunGame", Scenes(first));
		Assert.DoesNotContain("Exception", first);
		Assert.NotEmpty(Directory.GetFiles(data));

		// No commands: the saved user is loaded, so no name is asked for; with no tutorial progress
		// yet the code sends the user to the tutorial run again.
		string second = RunPlayer(data, null, out exitCode);
		Assert.Equal("Logo Title RunGameLoad RunGame", Scenes(second));
		Assert.DoesNotContain("tap:", second);
		Assert.DoesNotContain("Exception", second);
		Assert.Equal(0, exitCode);
	}

	[Fact]
	public void AUserWithTutorialProgressStartsAtTheHomeScreenAndTheScenesKeepTheirHistory()
	{
		string data = Play.Boot();
		Assert.Equal("RunGame", StandInPlayer.GamePlayer.PlayUntilScene(new[] { "GameMain", "RunGame" }, 3000));
		// What the tutorial run's first guide does.
		TutorialManager.getInstance().saveTutorialProgress(1);

		Play.Boot(data);
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000));
		Assert.Equal(new[] { "Logo", "Title", "GameMainLoad", "GameMain" }, StandInPlayer.GamePlayer.ScenesLoaded.ToArray());
		Assert.Equal("GameMainLoad", SceneBase.beforeSceneName.Peek());
		Assert.Empty(UnityEngine.Host.Exceptions);
	}
}
