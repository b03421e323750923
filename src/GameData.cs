/// <summary>
/// Holds the data of one run game across scenes: what the menus chose for the run
/// (RunGameLoad), what the run collected (RunGame), the result scales (Result) and what the game
/// main screen loads (GameMainLoad). The Controller keeps one for the whole session; API calls
/// that only need the stage and grade build their own.
/// </summary>
public class GameData
{
	public GameData()
	{
		RunGameLoad = new RunGameLoadData();
		RunGame = new RunGameData(RunGameLoad);
		GameMainLoad = new GameMainLoadData();
		Result = new ResultData();
		isPlayedRungame = false;
	}

	/// <summary>
	/// 走りの前に決まったデータ (stage, grade, cheat items, helper).
	/// </summary>
	public RunGameLoadData RunGameLoad { get; private set; }

	/// <summary>
	/// 走っている間に集めたデータ (score, koban, counts).
	/// </summary>
	public RunGameData RunGame { get; private set; }

	/// <summary>
	/// ゲームメインの読込データ.
	/// </summary>
	public GameMainLoadData GameMainLoad { get; private set; }

	/// <summary>
	/// リザルトの割合.
	/// </summary>
	public ResultData Result { get; private set; }

	/// <summary>
	/// True once a run has ended since the game main screen last reset it.
	/// </summary>
	public bool isPlayedRungame { get; set; }
}
