namespace Network
{
    /// <summary>
    /// httpステータスコード.
    /// 
    /// ※=サーバー仕様が定まっていない
    /// (テストした時はUpgrade_requiredがapi_error_codeが1801の時にリターンした。それ以外は200)
    /// </summary>
    public enum HttpStatusCode
    {
        /// <summary>
        /// 未知.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 正常終了.
        /// </summary>
        Ok = 200,

        /// <summary>
        /// 不正APIリクエスト.
        /// </summary>
        BadRequest = 400,

        /// <summary>
        /// アクセス禁止.
        /// </summary>
        Forbidden = 403,

        /// <summary>
        /// APIの存在なし
        /// </summary>
        NotFound = 404,

        /// <summary>
        /// 許可されていないHTTPメソッド.
        /// </summary>
        MethodNotAllowed = 405,

        /// <summary>
        /// クライアントからのリクエストが遅延.
        /// </summary>
        RequestTimeout = 408,

        /// <summary>
        /// アプリケーションのバージョンアップ必須.
        /// </summary>
        UpgradeRequired = 426,

        /// <summary>
        /// ※サーバ内部のエラー.
        /// </summary>
        InternalServerError = 500,

        /// <summary>
        /// ※サービスを一時停止中
        /// </summary>
        ServiceUnavailable = 503,
    }
}
