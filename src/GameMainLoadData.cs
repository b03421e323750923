using System.Collections.Generic;

/// <summary>
/// Data the game main screen gets while loading: the missions cleared by the last run, the event
/// boss quests, and the server's re-login flag.
/// </summary>
public class GameMainLoadData
{
	public GameMainLoadData()
	{
		ClearMissionList = new List<Network.Api.DataModel.Mission>();
		EventBossQuestList = new List<Network.Api.Response.EventQuestData>();
		IsRelogin = 0;
	}

	/// <summary>前回の走りでクリアしたミッション</summary>
	public List<Network.Api.DataModel.Mission> ClearMissionList { get; set; }

	/// <summary>イベントボスのクエスト</summary>
	public List<Network.Api.Response.EventQuestData> EventBossQuestList { get; set; }

	/// <summary>再ログインフラグ (the server's relogin value)</summary>
	public int IsRelogin { get; set; }

	/// <summary>
	/// Empties the cleared missions once their popups have been shown.
	/// </summary>
	public void InitializeClearMissionList()
	{
		ClearMissionList = new List<Network.Api.DataModel.Mission>();
	}
}
