/// <summary>
/// Sound effects of enemies and bosses; the values are sound database ids (see SoundID).
/// </summary>
public enum SoundSE
{
	/// <summary>敵の出現 (the conch that calls the enemies)</summary>
	EnemyBirth = SoundID.ID_SE_HORAGAI,
	/// <summary>ボスの着地 (a large monster's step)</summary>
	BossLands = SoundID.ID_SE_MOVE_L,
}
