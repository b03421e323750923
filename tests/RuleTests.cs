using System;
using System.Collections.Generic;
using Data;
using Network;
using Network.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: master data, CSV reading, time, save data, jewel spending.</summary>
public class RuleTests
{
	public class Row
	{
		public int id { get; set; }
		public int[] val { get; set; }
		public Row() { val = new int[3]; }
	}

	public class Updater : MonoBehaviour { }

	[Fact]
	public void MasterDataLoadsWithTheIdsTheGameLooksUp()
	{
		Host.Reset();
		Host.Quiet = true;
		Play.FreshSingleton(typeof(SingletonBase<MasterData>));
		var master = MasterData.Instance;
		var updater = new GameObject("loader").AddComponent<Updater>();

		master.LoadPrimary();
		Assert.True(master.LoadSecondary(updater));
		Assert.True(Host.RunUntil(() => master.IsReadySecondary, 600) >= 0);

		Assert.False(master.IsErrorSecondary);
		Assert.NotNull(master.GetNyankoDamaBaseData(10010));     // the first cat of a new user
		Assert.NotNull(master.GetStageData(1));                  // a new user's current stage
		Assert.NotNull(master.GetSummonsRecipeData(1));
		Assert.NotNull(master.GetPurchaseItemData(2));
		foreach (int message in new[] { 150, 10000, 30000, 30004 })  // the title's error texts
			Assert.NotEqual(string.Empty, master.GetMessagText(message));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("Perse")]
	[InlineData("Parse in frames")]
	public void RepeatedCsvHeadersFillOneArray(string parser)
	{
		Host.Reset();
		var csv = new TextAsset("id,val,val,val\n7,1,2,3\n8,4,5,6");
		Row row;
		if (parser == "Perse")
		{
			var rows = new Dictionary<string, Row>();
			CSVPerser.Perse(csv, rows, new[] { "id" });
			row = rows["8"];
		}
		else
		{
			var perser = new CSVPerser<int, Row>();
			perser.Parse(new GameObject("parser").AddComponent<Updater>(), csv, new[] { "id" });
			Assert.True(Host.RunUntil(() => perser.IsReady, 10) >= 0);
			row = perser.ParsedDatas[8];
		}
		Assert.Equal(new[] { 4, 5, 6 }, row.val);
	}

	[Fact]
	public void UnixTimeRoundTrips()
	{
		var newYear = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		Assert.Equal(1451606400L, Utils.DateTime2UnixTime(newYear));
		Assert.Equal(newYear, Utils.UnixTime2DateTime(1451606400L, false));
		Assert.Equal(1451606400L, Utils.DateTime2UnixTime(Utils.UnixTime2DateTime(1451606400L)));
	}

	[Fact]
	public void ANewUserIsSavedAndReadBackOnTheNextStart()
	{
		string folder = Play.Boot();
		var manager = Controller.getInstance().SaveDataManager;
		Assert.True(manager.IsFisrt);
		string id = ApiRequestManager.Instance.UserID;

		Play.Boot(folder);

		Assert.False(Controller.getInstance().SaveDataManager.IsFisrt);
		Assert.Equal(id, ApiRequestManager.Instance.UserID);
		Assert.Equal(15000, Play.User.Money);
		Assert.Equal(10010, Play.User.SelectedNyankoData.main_character_id);
	}

	[Fact]
	public void ABackupStringRestoresTheUser()
	{
		Play.Boot();
		var manager = Controller.getInstance().SaveDataManager;
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 8, true);
		string backup = manager.SaveUserData();
		HttpClientAlternative.UseItem(ItemID.ID_FREE_JEWEL, 8, true);
		Assert.Equal(0, Play.User.FreeJewel);

		Assert.True(manager.LoadUserData(backup));

		Assert.Equal(8, Play.User.FreeJewel);
	}

	[Fact]
	public void AQuestStartChargesTheChosenRunItemsInCoins()
	{
		Play.Boot();
		int money = Play.User.Money;
		var load = Controller.getInstance().GameData.RunGameLoad;
		load.StageId = 1;
		load.CheatItemList = new List<int> { 1, 2 };   // 100 + 200 coins

		var answer = Play.Call((api, done) => api.RequestQuest(QuestProtocol.start, done, Controller.getInstance().GameData));

		Assert.True(answer.IsSucceed());
		Assert.Equal(money - 300, Play.User.Money);
	}

	// The paid path, which the billing stand-in takes only when a test says the store charged.
	[Fact]
	public void APaidPurchaseGrantsItsJewelsAndFinishesTheTransaction()
	{
		try
		{
			Billing.BillingStore.PurchaseSucceeds = true;
			Play.Boot();
			Controller.getInstance().setPurchaseManager();
			var shop = Controller.getInstance().PurchaseManager;

			shop.Activate(1);   // Jewel x10

			Assert.True(shop.Result);
			Assert.Equal(10, Play.User.PurchaseJewel);
			var unfinished = new List<Billing.BillingReceipt>();
			Billing.BillingStore.Restore(r => unfinished = r);
			Assert.Empty(unfinished);
		}
		finally
		{
			Billing.BillingStore.Reset();
		}
	}

	// Shop exchanges (and the other jewel costs) spend free jewels first, then paid ones, and refuse when short.
	[Theory]
	[InlineData(5, 0, true, 0, 0)]
	[InlineData(2, 4, true, 0, 1)]
	[InlineData(2, 2, false, 2, 2)]
	public void JewelsAreSpentFreeFirstThenPaid(int free, int paid, bool bought, int freeLeft, int paidLeft)
	{
		Play.Boot();
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, free);
		HttpClientAlternative.AddItem(ItemID.ID_JEWEL_A, paid, true);
		int money = Play.User.Money;

		var exchange = ApiFlowManager.Instance.CreateApi<ApiReqShopExchange>();
		exchange.PurchaseItemId = 2;    // 5 jewels
		Play.Send(exchange);

		Assert.Equal(bought, exchange.IsSuccess);
		if (!bought)
			Assert.Equal(ApiResultCode.ShortOfJewel, exchange.ResultData.result_code);
		Assert.Equal(money + (bought ? 1000 : 0), Play.User.Money);
		Assert.Equal(freeLeft, Play.User.FreeJewel);
		Assert.Equal(paidLeft, Play.User.PurchaseJewel);
	}

	// The run's end: a continue costs its jewels, and a run has one.
	[Fact]
	public void AContinueCostsItsJewelsAndARunHasOne()
	{
		Play.BootToGameMain();
		var run = Play.StartRun();
		Assert.True(Play.RunWithContacts(() => run.Player.IsDeath, 40000), "the cat never died");
		Play.WaitFor<RunGameContinuePopup>();

		// No jewels: the jewel shop's offer instead, and back to the continue.
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/RunGameContinuePopup(Clone)/OnTapOkButton"));
		Play.WaitFor<PurchaseCheckPopup>();
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/PurchaseCheckPopup(Clone)/OnTapCancelButton"));
		Play.WaitFor<RunGameContinuePopup>();

		// With its ten jewels the cat runs on with full health.
		HttpClientAlternative.AddItem(ItemID.ID_FREE_JEWEL, 10, true);
		Assert.True(StandInPlayer.GamePlayer.Click("UI Root(Popup)/Camera/RunGameContinuePopup(Clone)/OnTapOkButton"));
		Assert.True(Host.RunUntil(() => run.State == RunGame.RUNGAME_STATE.PLAY, 600) >= 0);
		Assert.Equal(run.Player.HealthMax, run.Player.Health);
		Assert.Equal(0, Play.User.Jewel);

		// The next death goes straight to the result.
		Assert.True(Play.RunWithContacts(() => run.Player.IsDeath, 40000), "the cat never died again");
		Play.WaitFor<RunGameResultPopup>();
	}

	// The area's end: the cat waits in the cannon until it touches it; the cannon takes it into the
	// next area, whose roads start over where the map data ends.
	[Fact]
	public void TheCannonTakesTheCatIntoTheNextArea()
	{
		Play.BootToGameMain();
		var run = Play.StartRun();
		Assert.True(Host.RunUntil(() => run.Player.IsAreaChangePrepare && run.Player.IsDirect, 20000) >= 0, "the cat never reached the cannon");
		Host.RunFrames(600);
		int meter = run.ViewMeter;
		Host.RunFrames(300);
		Assert.Equal(meter, run.ViewMeter);

		Road.NextId = 40;   // the last block of the map data
		Assert.True(Play.RunWithContacts(() => Road.NextId < 40 && !run.Player.IsDirect, 3000), "no next area");
		Host.RunFrames(300);
		Assert.False(float.IsNaN(run.Player.transform.position.z));
		Assert.Empty(Host.Exceptions);
	}

	// The name change's cancel closes the popup and keeps the name; the scene's buttons answer again.
	[Fact]
	public void TheNameChangesCancelClosesThePopupAndKeepsTheName()
	{
		Play.BootToGameMain();
		string name = Play.User.Name;
		const string popup = "UI Root(Popup)/Camera/InputNamePopup(Clone)";
		Play.TapAndWait("UI Root/Camera/MenuPanel(Clone)/setting/OnTapListMenu", "Menu");
		Assert.True(StandInPlayer.GamePlayer.Click("MenuScene/OnTapChangeName"));
		Host.RunFrames(60);

		Assert.True(StandInPlayer.GamePlayer.TypeText(popup + "/m_uiInput Mike"));
		Assert.True(StandInPlayer.GamePlayer.Click(popup + "/OnTouchCancelButton"));
		Host.RunFrames(60);
		Assert.False(PopupManager.Instance.IsShowing());
		Assert.Equal(name, Play.User.Name);

		Play.TapAndWait("MenuScene/OnTapBack", "GameMain");
		Assert.False(PopupManager.Instance.IsShowing());
		Assert.False(Controller.getInstance().is_lock);
	}
}
