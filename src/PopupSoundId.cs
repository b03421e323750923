/// <summary>
/// Sound ids a popup plays when it appears (PopupBase.soundId; the default is the plain popup
/// sound, SoundID.ID_SE_POPUP).
/// </summary>
public static class PopupSoundId
{
	/// <summary>普通のポップアップ</summary>
	public const int DB_POPUP = SoundID.ID_SE_POPUP;
	/// <summary>ゴホウビ</summary>
	public const int DB_CONGRATULATION = SoundID.ID_SE_CONGRATULATION;
	/// <summary>ジングル: arriving at a castle</summary>
	public const int DB_80 = SoundID.ID_SE_JINGLE;
}
