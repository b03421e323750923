/// <summary>
/// Sound ids by name, for SoundManager.Play and PlayBGM. The numbers are the ids of the sound
/// database (see SoundID).
/// </summary>
public class SoundDefine
{
	/// <summary>BGM of the run game.</summary>
	public enum BGM
	{
		NONE = 0,
		STANDBY = SoundID.ID_BGM_STANDBY,
		NORMAL = SoundID.ID_BGM_RUNGAME,
		FEVER = SoundID.ID_BGM_FEVER,
		BOSS = SoundID.ID_BGM_ATTACK,
		MINIGAME = SoundID.ID_BGM_MINIGAME,
	}

	/// <summary>BGM played by number in the menus.</summary>
	public enum ePlayNo
	{
		INGAME_STANDBY_01 = SoundID.ID_BGM_STANDBY,
		INGAME_SELECTGACHA_01 = 6,
	}

	/// <summary>Sound effects of the run game objects.</summary>
	public enum ADX_SE
	{
		/// <summary>スコアアイテム取得</summary>
		SE_RE_GET = SoundID.ID_SE_GET_ITEM,
		/// <summary>大砲の発射</summary>
		SE_RE_CANNON = SoundID.ID_SE_BOMBARD,
		/// <summary>回復アイテム取得</summary>
		SE_RE_OPG = SoundID.ID_SE_HEAL,
	}
}
