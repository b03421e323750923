namespace Data
{
	/// <summary>
	/// Ids of text_msg rows that the code names.
	/// </summary>
	public class MessageDefine
	{
		public const int CHANCE_FIT_NYANKO = 1101;
		public const int NEKO_OVERLAP_EXPLANATION = 1102;
		public const int TORI_OVERLAP_EXPLANATION = 1103;
		public const int DEVICE_OVERLAP_EXPLANATION = 1104;
	}

	/// <summary>
	/// Ids of text_msg rows used as titles.
	/// </summary>
	public enum MessageType
	{
		Notice_Up = 1001,
	}
}
