using Kayac.Lobi.SDK.Json;
using Miscellaneous;


namespace SWorker
{
    /// <summary>
    /// API結果定義.
    /// </summary>
	public enum SocialWorkerResult
    {
        /// <summary>
        /// 成功.
        /// </summary>
        Success,

        /// <summary>
        /// サービス接続不可
        /// </summary>
        NotAvailable,

        /// <summary>
        /// 通信失敗とか「こんな状態はあり得ない」とか
        /// </summary>
        Error,
    }
}
