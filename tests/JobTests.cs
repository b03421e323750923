using System.Linq;
using Data;
using Kayac.Lobi.SDK;
using Network;
using Network.Api;
using Network.Api.Response;
using Xunit;

/// <summary>One test per job the game's local server (HttpClientAlternative) and data serve.</summary>
public class JobTests
{
	[Fact]
	public void GameMainsHighSummonGivesACatAndSpendsItsJewels()
	{
		Play.BootToGameMain();
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 3, true);   // the high summon (recipe 2) costs 3 jewels
		int cats = Play.User.NyankoList.Sum(cat => cat.num);

		Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/OnTapSummon"));
		UnityEngine.Host.RunFrames(60);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonPopup(Clone)/OnTouchHighSummonBtn"));
		// The user taps through the animation and closes the cat's card.
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => Play.User.Jewel == 0 && !Controller.getInstance().is_lock, 3000), "the summon never ended");

		Assert.Equal(cats + 1, Play.User.NyankoList.Sum(cat => cat.num));
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	[Fact]
	public void ACatSentOutAfterTheMenusSummonInTheSummonSceneGoesToTheSortie()
	{
		Play.BootToGameMain();
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu", "Summon");
		// A new cat becomes the selected one, so its sortie is offered; a cat the user has offers none,
		// and the user summons again.
		for (int tries = 0; tries < 8 && !(PopupManager.Instance.GetCurrent() is ForcedShutsujinPopup); tries++)
		{
			HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 3, true);
			Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/OnTapSummon"));
			UnityEngine.Host.RunFrames(60);
			Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonPopup(Clone)/OnTouchHighSummonBtn"));
			StandInPlayer.GamePlayer.PlayUntil(() => PopupManager.Instance.GetCurrent() is ForcedShutsujinPopup || (Play.User.Jewel == 0 && !Controller.getInstance().is_lock), 3000);
		}
		Assert.True(PopupManager.Instance.GetCurrent() is ForcedShutsujinPopup, "no sortie offered");
		UnityEngine.Host.RunFrames(60);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/ForcedShutsujinPopup(Clone)/OnTouchShutsujinBtn"));

		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => PopupManager.Instance.GetCurrent() is CheatItemPopup, 1500), "the sortie never came");
		Assert.Equal("GameMain", UnityEngine.Host.CurrentScene);
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	static void SummonOnceInTheSummonScene()
	{
		Assert.True(StandInPlayer.GamePlayer.Click("SummonScene/objBodyView/OnNormaSummonTap"));
		UnityEngine.Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonNormalSelectPopup(Clone)/OnOnceTap"));
		UnityEngine.Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/SummonStartCheckPopup(Clone)/OnOkOrShopTap"));
	}

	[Fact]
	public void ASummonFromTheSummonSceneGrantsOnePerTapAndNeedsItsCoins()
	{
		Play.BootToGameMain();
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/summon/OnTapListMenu", "Summon");
		int money = Play.User.Money, cats = Play.User.NyankoList.Sum(cat => cat.num);

		SummonOnceInTheSummonScene();
		// The result popup comes and is closed as the user does; an error popup's OK would leave the scene.
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => PopupManager.Instance.GetCurrent() is NekoShosaiSPopup || PopupManager.Instance.GetCurrent() is Common1ButtonPopup, 1500));
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => !PopupManager.Instance.IsShowing(), 900));
		Assert.False(StandInPlayer.GamePlayer.PlayUntil(() => UnityEngine.Host.CurrentScene != "Summon", 120));
		Assert.Equal(money - 1000, Play.User.Money);
		Assert.Equal(cats + 1, Play.User.NyankoList.Sum(cat => cat.num));

		// Short of one summon's coins: refused, nothing granted.
		HttpClientAlternative.UseItem(ItemID.ID_MONEY, Play.User.Money - 999, true);
		SummonOnceInTheSummonScene();
		UnityEngine.Host.RunFrames(60);
		Assert.Equal(999, Play.User.Money);
		Assert.Equal(cats + 1, Play.User.NyankoList.Sum(cat => cat.num));
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	[Fact]
	public void AShopExchangeTurnsJewelsIntoCoins()
	{
		string data = Play.Boot();
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 5, true);
		int money = Play.User.Money;

		var exchange = ApiFlowManager.Instance.CreateApi<ApiReqShopExchange>();
		exchange.PurchaseItemId = 2;    // Coin Pack: 1000 coins for 5 jewels
		Play.Send(exchange);

		Assert.True(exchange.IsSuccess);
		Assert.Equal(money + 1000, Play.User.Money);
		Assert.Equal(0, Play.User.Jewel);

		// The next start loads what the exchange saved.
		Play.Boot(data);
		Assert.Equal(money + 1000, Play.User.Money);
		Assert.Equal(0, Play.User.Jewel);
	}

	[Fact]
	public void ASummonWithTooFewJewelsIsRefusedAndGrantsNothing()
	{
		Play.Boot();   // a new user has no jewels; the high summon costs 3

		var summon = ApiFlowManager.Instance.CreateApi<ApiReqSummonsDo>();
		summon.RecipeId = 2;
		Play.Send(summon);

		Assert.True(summon.IsFailed);
		Assert.Equal(ApiResultCode.ShortOfJewel, summon.ResultData.result_code);
		Assert.Single(Play.User.NyankoList);
	}

	[Fact]
	public void ARealMoneyPurchaseFailsUnpaidAndGrantsNothing()
	{
		Play.Boot();
		Controller.getInstance().setPurchaseManager();
		var shop = Controller.getInstance().PurchaseManager;

		shop.Activate(1);   // Jewel x10 for real money

		Assert.True(shop.IsEnd);
		Assert.False(shop.Result);
		Assert.NotEqual(PurchaseController.PurchaseResult.Success, shop.ResultState);
		Assert.Equal(0, Play.User.Jewel);
	}

	[Fact]
	public void AnUnpaidPurchaseInTheShopGoesBackThroughLoginToTheHomeScreen()
	{
		Play.BootToGameMain();
		Assert.True(StandInPlayer.GamePlayer.PlayUntil(() => !Controller.getInstance().is_lock && !PopupManager.Instance.IsShowing(), 1000));
		int money = Play.User.Money, jewels = Play.User.Jewel;

		Assert.True(StandInPlayer.GamePlayer.Click("GameMainScene/OnTouchJewel"));
		UnityEngine.Host.RunFrames(30);
		var shop = UnityEngine.Host.FindExisting("UI Root(Popup)/Camera/ShopMainPopup(Clone)");
		// The first row, Jewel x10 for real money.
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/ShopMainPopup(Clone)/objViewMain/objListRoot/list_00/OnBuyUserAction"));

		// The player taps the error's OK (and any tutorial page) and is sent to Login, Title, GameMain.
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("Login", 1000));
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000));
		Assert.Equal(new[] { "Login", "Title", "GameMainLoad", "GameMain" }, StandInPlayer.GamePlayer.ScenesLoaded.GetRange(4, 4).ToArray());
		Assert.Equal(money, Play.User.Money);
		Assert.Equal(jewels, Play.User.Jewel);
		Assert.False(shop.activeInHierarchy);   // closed with the error
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	[Fact]
	public void ARunEndsWhenObstaclesKillTheCatAndItsCoinsAreSaved()
	{
		string data = Play.BootToGameMain();
		var run = Play.StartRun();
		int money = Play.User.Money;   // the sortie's items are paid
		UnityEngine.Host.RunFrames(200);
		int coins = run.Koban;

		Assert.True(StandInPlayer.GamePlayer.Hit("koban/model"));
		Assert.Equal(coins + 1, run.Koban);
		Assert.True(Play.RunWithContacts(() => run.Player.IsDeath, 40000), "the cat never died");

		// The continue is offered; the user gives up and sees the run's result.
		Play.WaitFor<RunGameContinuePopup>();
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/RunGameContinuePopup(Clone)/OnTapCancelButton"));
		Play.WaitFor<RunGameResultPopup>();
		Assert.Contains(run.Koban.ToString("#,0"), StandInPlayer.GamePlayer.Labels());
		Assert.Contains(run.Score.ToString("#,0"), StandInPlayer.GamePlayer.Labels());
		int earned = run.Koban;
		Play.TapAndWait("UI Root(Popup)/Camera/RunGameResultPopup(Clone)/OnTapOkButton", "GameMain");
		Assert.Equal(money + earned, Play.User.Money);
		Assert.Empty(UnityEngine.Host.Exceptions);

		Play.Boot(data);
		Assert.Equal(money + earned, Play.User.Money);
	}

	[Fact]
	public void TheMissionListShowsEachMissionAndAReportedOnePaysItsJewels()
	{
		string data = Play.BootToGameMain();
		// What a run's end records: one run, "Play 1 runs." cleared.
		Play.User.AchievementData.SetRunGameData(Controller.getInstance().GameData.RunGame);

		Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/achievement/OnTapAchievement"));
		UnityEngine.Host.RunFrames(60);
		const string list = "UI Root(Popup)/Camera/AchievementMainPopup(Clone)/objViewMain/objListRoot/";
		var rows = UnityEngine.Object.FindObjectsOfType<AchievementItemPartsRoot>();
		var row = rows.First(item => item.Description == "Play 1 runs.");
		var notReached = rows.First(item => item.Description == "Collect 1000 coins.");
		Assert.Equal(new[] { "Play 1 runs.", "1/1" }, new[] { "description", "progress" }.Select(part => row.transform.Find("main/" + part).GetComponent<UILabel>().text));
		Assert.Contains("0/1000", StandInPlayer.GamePlayer.Labels());
		Assert.True(row.transform.Find("main/report").GetComponent<UISprite>().enabled);
		Assert.False(notReached.transform.Find("main/report").GetComponent<UISprite>().enabled);
		// The hidden button takes no tap.
		Assert.True(StandInPlayer.GamePlayer.Click(list + notReached.name + "/main/report"));
		UnityEngine.Host.RunFrames(120);
		Assert.False(PopupManager.Instance.GetCurrent() is AchievementRewardPopup);

		Assert.True(StandInPlayer.GamePlayer.Click(list + row.name + "/main/report"));
		Play.WaitFor<AchievementRewardPopup>();
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/AchievementRewardPopup(Clone)/OnTouch"));
		UnityEngine.Host.RunFrames(30);

		Assert.Equal(5, Play.User.Jewel);
		Play.Boot(data);
		Assert.Equal(5, Play.User.Jewel);
	}

	[Fact]
	public void AQuestEndAddsTheRunsCoins()
	{
		Play.Boot();
		int money = Play.User.Money;
		var run = Controller.getInstance().GameData.RunGame;
		run.Score = 1234;
		run.Meter = 600f;
		run.Koban = 250;

		var answer = Play.Call((api, done) => api.RequestQuest(QuestProtocol.end, done, Controller.getInstance().GameData));

		Assert.True(answer.IsSucceed());
		var end = Assert.IsType<QuestEndResponse>(answer.response_parameter);
		Assert.Equal(1234, end.score);
		Assert.Equal(600, end.moved_distance);
		Assert.Equal(money + 250, Play.User.Money);
	}

	[Fact]
	public void ReceivingAMissionRewardPresentAddsItToTheItems()
	{
		Play.Boot();

		// What the mission screen sends for reward 1 (5 free jewels).
		var answer = Play.Call((api, done) => api.RequestPresent(PresentProtocol.give, done, 0, 0, 1));

		Assert.True(answer.IsSucceed());
		Assert.Equal(5, Play.User.FreeJewel);
	}

	[Fact]
	public void SettingTheNameRenamesTheUser()
	{
		Play.Boot();

		var answer = Play.Call((api, done) => api.RequestUser(UserProtocol.set_name, done, "Tama"));

		Assert.True(answer.IsSucceed());
		Assert.Equal("Tama", Assert.IsType<UserSetNameResponse>(answer.response_parameter).registered_name);
		Assert.Equal("Tama", Play.User.Name);
	}

	[Fact]
	public void TheNameChangeInTheMenuSceneIsSavedWithNoErrorPopup()
	{
		string data = Play.BootToGameMain();
		const string popup = "UI Root(Popup)/Camera/InputNamePopup(Clone)";
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/setting/OnTapListMenu", "Menu");
		Assert.True(StandInPlayer.GamePlayer.Click("MenuScene/OnTapChangeName"));
		UnityEngine.Host.RunFrames(60);

		// An empty name is refused: the entry stays.
		Assert.True(StandInPlayer.GamePlayer.TypeText(popup + "/m_uiInput  "));
		Assert.True(StandInPlayer.GamePlayer.Click(popup + "/OnTouchOkButton"));
		UnityEngine.Host.RunFrames(60);
		Assert.True(UnityEngine.Host.FindExisting(popup).activeInHierarchy);

		Assert.True(StandInPlayer.GamePlayer.TypeText(popup + "/m_uiInput Mike"));
		Assert.True(StandInPlayer.GamePlayer.Click(popup + "/OnTouchOkButton"));
		UnityEngine.Host.RunFrames(100);
		Assert.True(StandInPlayer.GamePlayer.Click(popup + "/OnTouchOkButton"));   // the name shown
		// The user's data read again; an error popup's OK would leave the scene.
		Assert.False(StandInPlayer.GamePlayer.PlayUntil(() => UnityEngine.Host.CurrentScene != "Menu", 300));
		Assert.False(PopupManager.Instance.IsShowing());
		Assert.Empty(UnityEngine.Host.Exceptions);

		Play.Boot(data);
		Assert.Equal("Mike", Play.User.Name);
	}

	[Fact]
	public void ABackupMadeOnASecondStartIsRestoredByANewInstall()
	{
		Play.BootToGameMain();
		Play.Call((api, done) => api.RequestUser(UserProtocol.set_name, done, "Tama"));
		HttpClientAlternative.AddItem(ItemID.ID_MONEY, 1234, true);
		Play.User.NyankoList.Add(DataUtil.CreateMainCharaData(10020, 1, 1, 0, 1, 0, 0, 0));
		int money = Play.User.Money;
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root/Camera/MenuPanel(Clone)/backup/OnTapListMenu"));
		UnityEngine.Host.RunFrames(30);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/BackUpPopup(Clone)/OnTouchSaveBtn"));

		// A new install, in a process of its own: a new user, then Title offers the backup and the user takes it.
		const string popups = "click UI Root(Popup)/Camera/";
		string data = Play.NewFolder(), install = "until Title\nframes 100\n" + popups + "Common1ButtonPopup(Clone)/OnTouch\nframes 60\ntap\nuntil Login\nuntil Title\nframes 200\n"
			+ popups + "InputNamePopup(Clone)/OnTouchOkButton\nframes 100\n" + popups + "InputNamePopup(Clone)/OnTouchOkButton\nframes 300\n"
			+ popups + "RestorePopup(Clone)/OnTouchLoadBtn\nframes 60\n" + popups + "Common1ButtonPopup(Clone)/OnTouch\nuntil GameMain\n";
		int exitCode;
		string output = BootTests.RunPlayer(data, install, out exitCode, System.Environment.GetEnvironmentVariable("NCMB_DATA_PATH"));
		Assert.Equal("Logo Title Login Title GameMainLoad GameMain", BootTests.Scenes(output));
		Assert.DoesNotContain("no object at", output);

		// The restored user, on the next start.
		Play.Boot(data);
		Assert.True(StandInPlayer.GamePlayer.PlayUntilScene("GameMain", 3000));
		Assert.Equal("Tama", Play.User.Name);
		Assert.Equal(money, Play.User.Money);
		Assert.NotNull(Play.User.GetMainCharacter(10020));
	}

	[Fact]
	public void SettingThePositionSendsTheChosenCatOut()
	{
		Play.Boot();
		// A second cat, made the way the login makes the first one.
		var calico = DataUtil.CreateMainCharaData(10020, 1, 1, 0, 1, 0, 0, (int)Controller.getInstance().CurrentUnixTime);
		Play.User.NyankoList.Add(calico);

		var position = ApiFlowManager.Instance.CreateApi<ApiReqMainCharacterSetPosition>();
		position.KickoffNyankoId = 10020;
		Play.Send(position);

		Assert.True(position.IsSuccess);
		Assert.Equal(10020, Play.User.SelectedNyankoData.main_character_id);
		Assert.Equal(SetUpType.None, Play.User.GetMainCharacter(10010).SetUp);
	}

	[Fact]
	public void TheCatSetInOrganizeIsSavedAsTheSelectedCat()
	{
		string data = Play.BootToGameMain();
		var calico = DataUtil.CreateMainCharaData(10020, 1, 1, 0, 1, 0, 0, (int)Controller.getInstance().CurrentUnixTime);
		Play.User.NyankoList.Add(calico);   // a second cat, as a summon gives it

		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/organize_nyanko/OnTapListMenu", "Organize");
		// A tap on the cat's icon, then on the sortie button.
		string icon = UnityEngine.Object.FindObjectsOfType<NyankoListItem>().First(item => item.NekoID == 10020).name;
		Assert.True(StandInPlayer.GamePlayer.Click("OrganizeScene/m_nyanko/m_list/" + icon + "/OnSelect_"));
		Assert.True(StandInPlayer.GamePlayer.Click("OrganizeScene/m_nyanko/OnTouchNyankoSetting"));
		UnityEngine.Host.RunFrames(10);
		Play.TapAndWait("OrganizeScene/OnTouchBack", "GameMain");

		Play.Boot(data);
		Assert.Equal(10020, Play.User.SelectedNyankoData.main_character_id);
	}

	[Fact]
	public void TheWorldMapShowsATouchedCastleAndGoesBackToTheSavedScene()
	{
		Play.BootToGameMain();

		Play.TapAndWait("GameMainScene/OnTouchWorldMapView", "WorldMapView");
		Assert.True(StandInPlayer.GamePlayer.Click("WorldMapViewScene/m_view/m_objSiroList/m_prefSiroInfo(Clone)#2/OnTouchMe"));
		var castleName = UnityEngine.Host.FindExisting("WorldMapViewScene/m_hud/m_uiCastleName").GetComponent<UISprite>();
		Assert.Equal(UIDef.GetCastleSpriteName(2, UIDef.CastleNameType.MF), castleName.spriteName);

		// GameMain saved itself when it opened the map.
		Play.TapAndWait("WorldMapViewScene/m_hud/OnTouchBack", "GameMain");
		Assert.Empty(UnityEngine.Host.Exceptions);
	}

	[Fact]
	public void RunsAddUpToClearAMissionLevel()
	{
		Play.Boot();
		var missions = Play.User.AchievementData;
		var run = Controller.getInstance().GameData.RunGame;

		// What each run's result does: record the run. Level 1 asks for 500 m in total.
		run.Meter = 400f;
		missions.SetRunGameData(run);
		Assert.Equal(Achievement.ClearFlg.NoClear, missions.CheckClear(Achievement.Type.Mileage, Achievement.Term.Total));
		run.Meter = 200f;
		missions.SetRunGameData(run);
		Assert.Equal(Achievement.ClearFlg.ClearAndNextLevel, missions.CheckClear(Achievement.Type.Mileage, Achievement.Term.Total));

		// Taking the reward moves to level 2 (1000 m), not yet reached.
		missions.LevelUp(Achievement.Type.Mileage, Achievement.Term.Total);
		Assert.Equal(Achievement.ClearFlg.NoClear, missions.CheckClear(Achievement.Type.Mileage, Achievement.Term.Total));
	}

	[Fact]
	public void AnUnservedRequestAnswersUnknown()
	{
		Play.Boot();

		// A protocol the served category leaves out, and a category with no server at all.
		var unservedProtocol = Play.Call((api, done) => api.RequestMainCharacter(MainCharacterProtocol.evolution, done, 10010));
		var unservedCategory = Play.Call((api, done) => api.RequestFriend(FriendProtocol.list, done, 1, null));

		Assert.False(unservedProtocol.IsSucceed());
		Assert.Equal(ApiResultCode.Unknown, unservedProtocol.result_code);
		Assert.False(unservedCategory.IsSucceed());
		Assert.Equal(ApiResultCode.Unknown, unservedCategory.result_code);
	}

	[Fact]
	public void ADrawnBossTakesItsBattleValuesFromItsLevel()
	{
		Play.Boot();
		// What the area makes once the fixed encounters are used up: a boss drawn from the area level's choices.
		var choice = Assert.Single(MasterData.Instance.GetBossChoiseDatas(1));
		var enemy = new Network.Api.DataModel.Enemy { enemy_id = choice.enemy_id, grade_id = choice.enemy_lv, level = choice.enemy_lv, order = 1, stage_enemy_sequence_id = 1 };

		// What BossManager does with the loaded prefab: finds the script by the resource name and gives it the data.
		var prefab = new UnityEngine.GameObject(enemy.ResourceName);
		prefab.AddComponent<UnityEngine.Animator>();
		prefab.AddComponent<Boss01>();
		var boss = prefab.GetComponent(enemy.ResourceName) as BossBase;
		boss.SetData(enemy);

		Assert.True(boss.IsLoad);
		Assert.Equal(600f, boss.Parameter.HealthMax);   // enemy 1, level 1
		Assert.Equal(25f, boss.Parameter.Attack);
		Assert.Equal(1000, boss.Parameter.Score);
	}

	[Fact]
	public void ASummonedCatFillsTheCollection()
	{
		Play.Boot();
		var missions = Play.User.AchievementData;
		Assert.Equal(33, missions.GetAchievementValue(Achievement.Type.Nyanko, Achievement.Term.Total));   // 1 of 3 cats

		// Summon until a cat other than the first one comes.
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 60, true);
		for (int i = 0; i < 20 && Play.User.NyankoList.Count < 2; i++)
		{
			var summon = ApiFlowManager.Instance.CreateApi<ApiReqSummonsDo>();
			summon.RecipeId = 2;
			Assert.True(Play.Send(summon).IsSuccess);
		}

		Assert.Equal(66, missions.GetAchievementValue(Achievement.Type.Nyanko, Achievement.Term.Total));
	}

	public class RankingReader : UnityEngine.MonoBehaviour
	{
		public string Answer;
		void GetRankingCallback(string message) { Answer = message; }
	}

	[Fact]
	public void TheLoginEntersTheNewUserInTheScoreRanking()
	{
		Play.Boot();

		var reader = new UnityEngine.GameObject("RankingReader").AddComponent<RankingReader>();
		LobiRankingAPIBridge.GetRanking("RankingReader", "GetRankingCallback", "score",
			LobiRankingAPIBridge.RankingRange.All, LobiRankingAPIBridge.RankingCursorOrigin.Self, 1, 1);
		Assert.True(UnityEngine.Host.RunUntil(() => reader.Answer != null, 10) >= 0);

		var self = LitJson.JsonMapper.ToObject(reader.Answer)["result"]["self_order"];
		Assert.NotNull(self);
		Assert.Equal(0, (int)self["score"]);
		Assert.Equal(Play.User.Name, (string)self["name"]);
	}

	[Fact]
	public void TheShopsExchangeEndsWithItsEndPopupAndNoErrorPopup()
	{
		Play.BootToGameMain();
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 5, true);
		int money = Play.User.Money;

		Assert.True(StandInPlayer.GamePlayer.Click("GameMainScene/OnTouchMoney"));
		UnityEngine.Host.RunFrames(60);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/GameMainTutorialPopup(Clone)/OnCloseTouch"));   // the shop's page
		UnityEngine.Host.RunFrames(30);
		// The second row, Coin Pack (1000 coins for 5 jewels); then the confirmation's OK.
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/ShopMainPopup(Clone)/objViewMain/objListRoot/list_01/OnBuyUserAction"));
		Play.WaitFor<ShopItemBuyPupup>();
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/ShopItemBuyPupup(Clone)/OnOk"));

		// The materials and cheat items are read again; the end popup comes, not an error.
		Play.WaitFor<ShopItemBuyEndPopup>();
		Assert.DoesNotContain("Error", StandInPlayer.GamePlayer.Labels());
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/ShopItemBuyEndPopup(Clone)/OnOk"));
		UnityEngine.Host.RunFrames(60);
		Assert.IsType<ShopMainPopup>(PopupManager.Instance.GetCurrent());
		Assert.Equal("GameMain", UnityEngine.Host.CurrentScene);
		Assert.Equal(money + 1000, Play.User.Money);
		Assert.Empty(UnityEngine.Host.Exceptions);
	}
}
