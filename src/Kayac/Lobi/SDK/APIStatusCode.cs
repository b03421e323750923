namespace Kayac.Lobi.SDK
{
    /// <summary>
    /// API通信結果.
    /// </summary>
    public enum APIStatusCode
    {
        /// <summary>
        /// 成功.
        /// </summary>
        Success = 0,

        /// <summary>
        /// 通信エラー.
        /// </summary>
        NetworkError = 100,

        /// <summary>
        /// レスポンスエラー.
        /// </summary>
        ResponseError = 101,

        /// <summary>
        /// 致命的なエラー.
        /// </summary>
        FatalError = 102,
    }
}
