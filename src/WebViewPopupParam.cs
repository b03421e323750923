using System;

/// <summary>
/// WebViewPopup: which page (kind and id), its title and date, and what closing does.
/// </summary>
public class WebViewPopupParam : PopupParamBase
{
	/// <summary>Kind of page; each has its own folder of the info pages.</summary>
	public enum AccessType
	{
		Info,				// お知らせ
		Help,				// ヘルプ
		BeginnerMission,	// 初心者ミッション
		EventMission,		// イベントミッション
	}

	public AccessType Type { get; set; }
	public int ID { get; set; }
	public string Title { get; set; }
	public string Date { get; set; }
	public Action CallbackClose { get; set; }

	public override void Clear()
	{
		base.Clear();
		Type = AccessType.Info;
		ID = 0;
		Title = string.Empty;
		Date = string.Empty;
		CallbackClose = null;
	}
}
