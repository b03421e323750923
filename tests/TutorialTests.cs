using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial: its run guides and pages, and what its end changes.</summary>
public class TutorialTests
{
	const int AllTutorialBits = 4095;

	/// <summary>
	/// Runs the run's first area through the player's `hit` on each guide the cat reaches; a guide
	/// shown is tapped away as the user does. Returns the guide shown by each hit (the guide
	/// panel's animation guidNN), null where the run goes on with none.
	/// </summary>
	static List<string> HitGuides(int guides)
	{
		Player cat = Controller.getInstance().rungame.Player;
		var seen = new List<string>();
		string[] names = { "guid00", "guid01", "guid02", "guid04", "guid05" };
		for (int frame = 0; frame < 3000 && seen.Count < guides; frame++)
		{
			Host.Frame();
			foreach (TutorialGuidBox guide in Object.FindObjectsOfType<TutorialGuidBox>())
			{
				if (Vector3.Distance(guide.transform.parent.position, cat.transform.position) >= 2f) continue;
				Assert.True(StandInPlayer.GamePlayer.Hit(StandInPlayer.GamePlayer.PathOf(guide.transform)));
				Host.Frame();
				if (Time.timeScale != 0f)
				{
					seen.Add(null);
					continue;
				}
				// The game stands still on the guide.
				Animator panel = GuidePanel();
				seen.Add(names.FirstOrDefault(name => panel.GetCurrentAnimatorStateInfo(0).IsName(name)));
				Host.RunFrames(40);
				StandInPlayer.GamePlayer.TapScreen();
			}
		}
		return seen;
	}

	static Animator GuidePanel()
	{
		return Object.FindObjectsOfType<Animator>().FirstOrDefault(a => a.name == "UserGuidePanel(Clone)");
	}

	/// <summary>A menu's popup opened by its button, its tutorial page closed, then the popup closed.</summary>
	static void OpenPage(string button, string close)
	{
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/" + button));
		Host.RunFrames(100);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/GameMainTutorialPopup(Clone)/OnCloseTouch"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/" + close));
		Host.RunFrames(60);
	}

	[Fact]
	public void TheTutorialEndsAndTheSummonScenes11SummonDrawsElevenCatsForTheirCoins()
	{
		string data = Play.Boot();
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("RunGame", 3000));
		Host.RunFrames(60);

		// The tutorial run: each guide shown once, its bit saved.
		Assert.Equal(new[] { "guid00", "guid01", "guid02", "guid04", "guid05" }, HitGuides(5));
		Assert.Equal(1 | 2 | 4 | 32 | 64, Play.User.UserParam.tutorial_progress);
		Assert.True(StandInPlayer.GamePlayer.Click("RunGameScene/onPause"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("RunGameScene/onRetire"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/Common2ButtonPopup(Clone)/OnTouchRight"));
		Assert.True(StandInPlayer.GamePlayer.RunUntilScene("GameMain", 3000));
		Host.RunFrames(100);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/GameMainTutorialPopup(Clone)/OnCloseTouch"));
		Host.RunFrames(30);

		// The boss area's guides (the boss notice, the full special gauge) come in a later run,
		// where a draw brings the boss area: their bits saved as those guides save them.
		TutorialManager.getInstance().saveTutorialProgress(8 | 16);
		OpenPage("OnTapCharacter", "NyankoBookPopup(Clone)/OnTouchClose");
		OpenPage("achievement/OnTapAchievement", "AchievementMainPopup(Clone)/OnBack");
		OpenPage("OnTapSummon", "SummonPopup(Clone)/OnTouchCloseBtn");
		OpenPage("OnTapShop", "ShopMainPopup(Clone)/OnBack");
		Assert.Equal(AllTutorialBits, Play.User.UserParam.tutorial_progress);
		Assert.Empty(Host.Exceptions);

		// The next start: no tutorial, and the normal 11-summon (recipe 7) is eleven draws of the
		// normal summon at its 1,000 coins.
		Play.Boot(data);
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000));
		Assert.True(TutorialManager.getInstance() == null);
		Host.RunFrames(60);
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu", "Summon");
		int money = Play.User.Money, cats = Play.User.NyankoList.Sum(cat => cat.num);
		Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/objBodyView/OnNormaSummonTap"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonNormalSelectPopup(Clone)/OnMultiTap"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonStartCheckPopup(Clone)/OnOkOrShopTap"));
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => Play.User.NyankoList.Sum(cat => cat.num) > cats && !PopupManager.Instance.IsShowing(), 3000), "the summon never ended");

		Assert.Equal(cats + 11, Play.User.NyankoList.Sum(cat => cat.num));
		Assert.Equal(money - 11000, Play.User.Money);
		// The animation skipped: the list of the eleven opens.
		Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/OnTouchSummon11Skip"));
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => PopupManager.Instance.GetCurrent() is Summon11Popup, 3000), "no list");
		Host.RunFrames(30);
		Assert.Equal(11, Object.FindObjectsOfType<Transform>().Count(row => row.name.StartsWith("ListItem_") && row.gameObject.activeInHierarchy));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>A user who has been through the tutorial run, with every tutorial bit saved, started again: at GameMain.</summary>
	static string BootAfterTheTutorial(string data)
	{
		TutorialManager.getInstance().saveTutorialProgress(AllTutorialBits);
		Play.Boot(data);
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000));
		Host.RunFrames(60);
		return data;
	}

	[Fact]
	public void AGuideWhoseBitIsSavedShowsNoMoreAndNoneDoesAfterTheTutorial()
	{
		string data = Play.BootToGameMain();   // bit 1 (guide 0) saved
		int progress = Play.User.UserParam.tutorial_progress;
		Play.StartRun();
		Assert.Equal(new[] { null, "guid01" }, HitGuides(2));
		Assert.Equal(progress | 2, Play.User.UserParam.tutorial_progress);

		BootAfterTheTutorial(data);
		Assert.True(TutorialManager.getInstance() == null);
		Play.StartRun();
		Assert.Null(GuidePanel());
		Assert.Equal(new string[] { null }, HitGuides(1));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(AllTutorialBits, Play.User.UserParam.tutorial_progress);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>The price the Summon scene's check popup shows for a cat summon (high or not, once or 11), then cancelled.</summary>
	static string CheckedPrice(bool high, bool eleven)
	{
		if (high)
		{
			Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/objBodyView/" + (eleven ? "OnHeighSummonMultiAction" : "OnHeighSummonOnceAction")));
		}
		else
		{
			Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/objBodyView/OnNormaSummonTap"));
			Host.RunFrames(30);
			Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonNormalSelectPopup(Clone)/" + (eleven ? "OnMultiTap" : "OnOnceTap")));
		}
		Host.RunFrames(30);
		string price = GameObject.Find("UI Root(Popup)/Camera/SummonStartCheckPopup(Clone)/subWindow").GetComponentInChildren<UILabel>().text;
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonStartCheckPopup(Clone)/OnCancelTap"));
		Host.RunFrames(30);
		return price;
	}

	[Fact]
	public void TheSummonScenesCatSummonsTakeTheTutorialsRecipeUntilItsEndThenTheirOwn()
	{
		string data = Play.BootToGameMain();
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu", "Summon");
		Assert.Equal("3", CheckedPrice(false, true));   // recipe 999, the first summon's

		BootAfterTheTutorial(data);
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu", "Summon");
		// Recipes 1, 7, 2 and 8: the purchase items 9004 to 9007.
		Assert.Equal(new[] { "5", "55", "3", "33" }, new[] { CheckedPrice(false, false), CheckedPrice(false, true), CheckedPrice(true, false), CheckedPrice(true, true) });

		// The high 11-summon: eleven draws of the high summon at its 3 jewels.
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 33, true);
		int cats = Play.User.NyankoList.Sum(cat => cat.num);
		Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/objBodyView/OnHeighSummonMultiAction"));
		Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonStartCheckPopup(Clone)/OnOkOrShopTap"));
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => Play.User.NyankoList.Sum(cat => cat.num) > cats && !PopupManager.Instance.IsShowing(), 3000), "the summon never ended");
		Assert.Equal(cats + 11, Play.User.NyankoList.Sum(cat => cat.num));
		Assert.Equal(0, Play.User.Jewel);
		Assert.Empty(Host.Exceptions);
	}

	// In a later run's boss area, the boss notice shows guide 3 and the full special gauge guide 10,
	// each saving its bit (8, 16).
	[Fact]
	public void TheBossNoticeAndTheFullGaugeShowTheirGuidesAndSaveTheirBits()
	{
		Play.BootToGameMain();
		Player cat = Play.StartRun().Player;
		// The cannon at each area's end, until a boss area's notice.
		for (int frame = 0; frame < 60000 && (Play.User.UserParam.tutorial_progress & 8) == 0; frame++)
		{
			Host.Frame();
			if (cat.IsAreaChangePrepare && cat.IsDirect)
			{
				foreach (CannonObject cannon in Object.FindObjectsOfType<CannonObject>())
					StandInPlayer.GamePlayer.Hit(StandInPlayer.GamePlayer.PathOf(cannon.transform));
			}
		}
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GuidePanel().GetCurrentAnimatorStateInfo(0).IsName("guid03"));
		Host.RunFrames(40);
		StandInPlayer.GamePlayer.TapScreen();

		// The orbs as they come, until the gauge is full.
		System.Func<bool> orbsUntilTheGuide = () =>
		{
			foreach (string size in new[] { "l", "m", "s" }) StandInPlayer.GamePlayer.Hit("kougekidama_" + size + "/model");
			return Time.timeScale == 0f;
		};
		Assert.True(Host.RunUntil(orbsUntilTheGuide, 3000) >= 0, "the gauge never filled");
		Assert.Equal(200f, Controller.getInstance().rungame.BossManager.SpecialGauge);
		Assert.True(GuidePanel().GetCurrentAnimatorStateInfo(0).IsName("guid10"));
		Assert.Equal(8 | 16, Play.User.UserParam.tutorial_progress & (8 | 16));
		Assert.Empty(Host.Exceptions);
	}
}
