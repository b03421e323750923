using System;
using System.IO;
using System.Reflection;
using Data;
using Network;
using Network.Api;
using UnityEngine;
using Xunit;

/// <summary>Starts the game the way the player does and sends requests the way its screens do.</summary>
static class Play
{
	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// A fresh process: the plain singletons (user and master data) start empty, then the player
	/// boots on the folder and runs frames until the title has the user and the master data.
	/// </summary>
	public static string Boot(string dataPath = null)
	{
		FreshSingleton(typeof(SingletonBase<UserData>));
		FreshSingleton(typeof(SingletonBase<MasterData>));
		typeof(Social).GetField("activeUser", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);   // no platform activated yet
		if (dataPath == null)
		{
			dataPath = NewFolder();
			// The backup server of its own too, so no other test's backup is offered.
			Environment.SetEnvironmentVariable("NCMB_DATA_PATH", dataPath + "-ncmb");
		}
		Host.Quiet = true;
		StandInPlayer.GamePlayer.Out = null;
		StandInPlayer.GamePlayer.Boot(dataPath);
		// The title goes on once the master data is ready: by then the longest table, parsed over frames, is whole.
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => MasterData.Instance.IsReadySecondary, 3000), "the master data never loaded");
		Assert.Equal(500, MasterData.Instance.GetNyankoDamaAfterAttack(5000));
		// A new user is sent from the title to Login (no Lobi account yet), which makes the user.
		bool ready = StandInPlayer.GamePlayer.PlayUntil(() => Host.CurrentScene == "Title" && MasterData.Instance.IsReadySecondary && Kayac.Lobi.SDK.LobiCoreBridge.IsSignedIn(), 3000);
		Assert.True(ready, "the title never had the user and the master data; scene " + Host.CurrentScene);
		Assert.Empty(Host.Exceptions);
		return dataPath;
	}

	/// <summary>A user who has been through the tutorial run, started again: runs to the home screen.</summary>
	public static string BootToGameMain()
	{
		string dataPath = Boot();
		Assert.Equal("RunGame", StandInPlayer.GamePlayer.PlayUntilScene(new[] { "GameMain", "RunGame" }, 3000));
		TutorialManager.getInstance().saveTutorialProgress(1);
		Boot(dataPath);
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000), "never at GameMain; at " + Host.CurrentScene);
		// GameMain's own tutorial page, closed as the user does.
		Host.RunFrames(60);
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => !PopupManager.Instance.IsShowing(), 600));
		return dataPath;
	}

	/// <summary>A tap that changes the scene, then the time the new scene takes to open.</summary>
	public static void TapAndWait(string path, string scene)
	{
		Assert.True(StandInPlayer.GamePlayer.Click(path), "no object at " + path);
		Assert.True(StandInPlayer.GamePlayer.RunUntilScene(scene, 300), "not at " + scene + " but " + Host.CurrentScene);
		Host.RunFrames(60);
	}

	/// <summary>GameMain's run button and the item popup's sortie, as the user taps them: the run that starts.</summary>
	public static RunGame StartRun()
	{
		Assert.True(StandInPlayer.GamePlayer.Click("GameMainScene/OnTouchGotoRunGame"));
		Host.RunFrames(60);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/CheatItemPopup(Clone)/OnTouchSyutsuzin"));
		Assert.True(StandInPlayer.GamePlayer.RunUntilScene("RunGame", 600));
		return Controller.getInstance().rungame;
	}

	/// <summary>
	/// Runs frames with the contacts a physics engine reports, through the player's `hit`: each
	/// obstacle the cat reaches, and the cannon once the cat is in it. False if the limit came first.
	/// </summary>
	public static bool RunWithContacts(Func<bool> done, int maxFrames)
	{
		Player cat = Controller.getInstance().rungame.Player;
		for (int frame = 0; frame < maxFrames && !done(); frame++)
		{
			Host.Frame();
			foreach (hitObject obstacle in UnityEngine.Object.FindObjectsOfType<hitObject>())
			{
				if (Vector3.Distance(obstacle.transform.position, cat.transform.position) < 2f) Hit(obstacle);
			}
			if (cat.IsAreaChangePrepare && cat.IsDirect)
			{
				foreach (CannonObject cannon in UnityEngine.Object.FindObjectsOfType<CannonObject>()) Hit(cannon);
			}
		}
		Assert.Empty(Host.Exceptions);
		return done();
	}

	/// <summary>Runs frames until the popup is the current one, then the time it takes to open.</summary>
	public static void WaitFor<T>() where T : PopupBase
	{
		Assert.True(Host.RunUntil(() => PopupManager.Instance.GetCurrent() is T, 600) >= 0, typeof(T).Name + " never shown");
		Host.RunFrames(60);
	}

	static void Hit(Component target)
	{
		string path = StandInPlayer.GamePlayer.PathOf(target.transform);
		Assert.True(StandInPlayer.GamePlayer.Hit(path), "no object at " + path);
	}

	public static void FreshSingleton(Type singleton)
	{
		singleton.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Queues the request on ApiFlowManager (no error dialog) and runs frames until it ends.</summary>
	public static T Send<T>(T api) where T : ApiReqBase
	{
		ApiFlowManager.Instance.PushApi(api, false);
		Assert.True(Host.RunUntil(() => api.IsSuccess || api.IsFailed, 30) >= 0, typeof(T).Name + " never ended");
		return api;
	}

	/// <summary>A direct ApiRequestManager call, as the screens that skip ApiFlowManager make it; returns the answer.</summary>
	public static ApiRequestResult Call(Action<ApiRequestManager, ApiRequestManager.OnResultCallback> request)
	{
		ApiRequestResult answer = null;
		request(ApiRequestManager.Instance, r => answer = r);
		Assert.NotNull(answer);
		return answer;
	}

	public static UserData User { get { return UserData.Instance; } }
}
