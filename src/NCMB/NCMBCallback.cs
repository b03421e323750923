using System.Collections.Generic;

namespace NCMB {
	/// <summary>
	/// コールバック処理(エラーのみ返却).
	/// </summary>
	public delegate void NCMBCallback (NCMBException error);
	
	/// <summary>
	/// コールバック処理(件数のみ返却).
	/// </summary>
	public delegate void NCMBCountCallback (int count, NCMBException error);

	/// <summary>
	/// 単体取得のコールバック処理.
	/// </summary>
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

	/// <summary>
	/// 検索処理のコールバック処理.
	/// </summary>
	public delegate void NCMBQueryCallback<T> (List<T> objects, NCMBException error);
	
	/// <summary>
	/// Cloud Codeのコールバック処理
	/// </summary>
	public delegate void NCMBExecuteScriptCallback (byte[] data, NCMBException error);

	/// <summary>
	/// Internal result of one HTTP call: the status code, the raw response text, and an exception
	/// that is set only when the call failed.
	/// </summary>
	internal delegate void HttpClientCallback (int statusCode, string responseData, NCMBException e);
}
