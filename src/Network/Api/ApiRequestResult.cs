/*
 * Wraps one API call's outcome: the category, protocol and HTTP status the caller sets, plus a
 * response object whose shared fields are reached through forwarding properties. Those fields are
 * the result code, error message, server time and relogin flag. The forwarding properties read and
 * write whatever response_parameter currently holds, so assigning a different response object
 * changes what they return. IsSucceed combines the disposal flag, the HTTP status and the result
 * code into one check.
 */
using System;
using Network.Api.Response;

namespace Network.Api
{
	/// <summary>
	/// APIリクエスト結果.
	/// </summary>
	[Serializable]
	public class ApiRequestResult
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public ApiRequestResult()
		{
			// Starts as Unknown so IsSucceed fails until the caller records a real HTTP status.
			status_code = HttpStatusCode.Unknown;
			// A non-null default lets the forwarding properties store values before any parsed
			// response is assigned.
			this.response_parameter = new ApiResponseBase();
		}

		/// <summary>
		/// API分別.
		/// </summary>
		public ApiCategory category { get; set; }

		/// <summary>
		/// 通信プロトコル番号.
		/// </summary>
		public int protocol { get; set; }
		
		/// <summary>
		/// HTTPステータスコード.
		/// </summary>
		public HttpStatusCode status_code { get; set; }
		
		/// <summary>
		/// リザルトコード.
		/// </summary>
		public ApiResultCode result_code
		{
			get
			{
				// response_parameter is publicly settable and may be null; reads then fall back to
				// Unknown, an empty string or zero.
				if ( this.response_parameter != null )
                {
                    return this.response_parameter.result_code;
				}
                return ApiResultCode.Unknown;
			}
			
			set
			{
				// With no response object the value is silently dropped, so assign
				// response_parameter before writing through these properties.
				if ( this.response_parameter != null )
                {
					this.response_parameter.result_code = value;
				}
			}
		}

        /// <summary>
        /// エラーメッセージ.
        /// </summary>
        public string error_message
        {
            get
            {
                if (this.response_parameter != null)
                {
                    return this.response_parameter.error_message;
                }
                return string.Empty;
            }

            set
            {
                if (this.response_parameter != null)
                {
                    this.response_parameter.error_message = value;
                }
            }
        }

        /// <summary>
        /// サーバー時間.
        /// </summary>
        public int server_time
        {
            get
            {
                if (this.response_parameter != null)
                {
                    return this.response_parameter.server_time;
                }
                return 0;
            }

            set
            {
                if (this.response_parameter != null)
                {
                    this.response_parameter.server_time = value;
                }
            }
        }

        /// <summary>
        /// 再ログインフラグ.
        /// </summary>
        public int relogin
        {
            get
            {
                if (this.response_parameter != null)
                {
                    return this.response_parameter.relogin_flg;
                }
                return 0;
            }

            set
            {
                if (this.response_parameter != null)
                {
                    this.response_parameter.relogin_flg = value;
                }
            }
        }

		/// <summary>
		/// レスポンスパラメータ.
		/// </summary>
		public ApiResponseBase response_parameter { get; set; }
		
		/// <summary>
		/// 正常取得、正常終了判定 .
		/// </summary>
		/// <returns><c>true</c>, if succeed was ised, <c>false</c> otherwise.</returns>
		public bool IsSucceed()
		{
			// Checks run in order: a disposed result fails first, then any HTTP status other than
			// Ok, then any result code other than Ok. The version-up flags play no part here.
			if ( IsDispose )
            {
                return false;
            }

			if ( status_code != HttpStatusCode.Ok )
            {
                return false;
            }

			// The result code comes from response_parameter, so a null response reads as Unknown
			// here.
			if ( result_code != ApiResultCode.Ok )
            {
                return false;
            }

			return true;
		}
		
		/// <summary>
		/// 破棄フラグ.
		/// </summary>
		public bool IsDispose { get; set; }

        /// <summary>
        /// アプリバージョンアップフラグ.
        /// </summary>
		public bool IsAppVersionUp { get; set; }

        /// <summary>
        /// データバージョンアップフラグ.
        /// </summary>
        public bool IsDataVersionUp { get; set; }
	}
}
