namespace Network.Api.DataModel
{
    /// <summary>
    /// Downloadable file path with its digest, for comparing against local copies.
    /// </summary>
    [System.SerializableAttribute()]
    public class DownloadFile
    {
        /// <summary>
        /// ファイルパス.
        /// </summary>
        public string path;

        /// <summary>
        /// ハッシュ値.
        /// </summary>
        public string digest;
    }
}
