/// <summary>
/// ミッションリザルト用のデータ
/// </summary>
public class ResultData
{
	/// <summary>
	/// プレイヤの経験値割合
	/// </summary>
	public int PlayerExpPercent { get; set; }

	/// <summary>
	/// ネコの経験値割合
	/// </summary>
	public int NekoExpPercent { get; set; }

	/// <summary>
	/// トータルスコア割合
	/// </summary>
	public int TotalScorePercent { get; set; }

	/// <summary>
	/// コイン数
	/// </summary>
	public int KobanPercent { get; set; }

	/// <summary>
	/// 飛んだ距離
	/// </summary>
	public int DistancePercent { get; set; }

	/// <summary>
	/// 拾ったアイテムの数
	/// </summary>
	public int GetMaterialPercent { get; set; }
}
