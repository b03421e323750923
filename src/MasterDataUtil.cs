/// <summary>
/// Helpers for reading the master data.
/// </summary>
public class MasterDataUtil
{
	/// <summary>
	/// Ids of the texts (text_msg) the code asks for by name; passed to MasterData.GetMessagText.
	/// </summary>
	public static class MSG
	{
		/// <summary>Title of the error dialogs.</summary>
		public const int Common_Dialog_Error_Title = 150;
		/// <summary>Title of the retire confirmation.</summary>
		public const int Retire_RunGame = 287;
		/// <summary>Text of the retire confirmation.</summary>
		public const int Retire_BossBattle = 288;
	}
}
