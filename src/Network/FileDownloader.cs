/*
 * Brings locally saved asset files up to date with a server list in two phases. StartFileCheck
 * asks ApiRequestManager for the list and queues each file whose saved hash differs from the
 * server digest. StartDownload then fetches the queue one file at a time through an attached
 * HttpClient. The HttpClient callbacks write and verify each file and advance DoneCount, which
 * DownloadCoroutine waits on. Both start methods do nothing unless the state is Idle.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;
using LitJson;

using Network;
using Network.Api;
using Network.Api.DataModel;
using Network.Api.Exceptions;
using Network.Api.Types;
using Network.Api.ClientParameter;
using Network.Api.Request;
using Network.Api.RequestParameter;
using Network.Api.Response;
using Network.Api.ResponseParameter;

namespace Network
{
	/// <summary>
	/// ファイルダウンロードクラス。
	/// </summary>
	public class FileDownloader : MonoBehaviour
	{
		/// <summary>
		/// ステータス
		/// </summary>
		private enum State {
			/// <summary>
			/// 待機
			/// </summary>
			Idle,
			/// <summary>
			/// 削除・更新対象のファイルチェック
			/// </summary>
			Check,
			/// <summary>
			/// ファイルダウンロード
			/// </summary>
			Download,
		}

		/// <summary>
		/// ファイルチェックのタイムアウト設定値(秒単位)
		/// </summary>
		private const float CHECK_TIMEOUT_SECOND = 60.0f;

		/// <summary>
		/// 進捗状況監視のタイムアウト設定値(秒単位)
		/// </summary>
		private const float PROGRESS_TIMEOUT_SECOND = 60.0f;

		/// <summary>
		/// ファイルチェック処理完了通知
		/// </summary>
		public event Action<ApiRequestResult> OnCheckEnd = delegate(ApiRequestResult obj) {};
		/// <summary>
		/// ダウンロード処理完了通知
		/// </summary>
		public event Action<ApiRequestResult> OnDownloadEnd = delegate(ApiRequestResult obj) {};

		/// <summary>
		/// 通信クライアント
		/// </summary>
		private HttpClient client;
		/// <summary>
		/// ダウンロード応答
		/// </summary>
		private ApiRequestResult downloadResult;

		/// <summary>
		/// ダウンロード先
		/// </summary>
		private string downloadUrlBase;

		/// <summary>
		/// ダウンロードファイルリスト
		/// </summary>
		private List<DownloadFile> downloadFiles;

		/// <summary>
		/// ステータス
		/// </summary>
		private State state;

		/// <summary>
		/// ファイルダウンロード数のトータル
		/// </summary>
		public int TotalCount { get { return downloadFiles.Count; } }

		/// <summary>
		/// ファイルダウンロード数
		/// </summary>
		public int DoneCount { get; private set; }

		/// <summary>
		/// 待機中か
		/// </summary>
		/// <value><c>true</c> 待機中; otherwise, <c>false</c>.</value>
		public bool IsIdle { get { return ( state == State.Idle ); } }

		/// <summary>
		/// Reset runs before the stall timeout is set because it puts every timeout back to -1. The
		/// overall timeout stays at -1, so a download is cut off only after 60 seconds without
		/// progress.
		/// </summary>
		void Awake()
		{
			gameObject.AddComponent< HttpClient >();
			client = GetComponent< HttpClient >();
			client.Reset();
			client.ProgressTimeOutSecond = PROGRESS_TIMEOUT_SECOND;
			client.OnDone += ExecuteDownloadFinish;
			client.OnError += ExecuteDownloadFinish;
			client.OnDispose += ExecuteDownloadDispose;

			downloadResult = new ApiRequestResult();

			downloadFiles = new List< DownloadFile >();

			state = State.Idle;

			OnDownloadEnd += OnDownloadEndSelf;
		}

		/// <summary>
		/// ファイルチェックの開始を行います。
		/// </summary>
		/// <param name="filesets">ファイルセット</param>
		public void StartFileCheck( params DownloadFileset[] filesets )
		{
			if ( !IsIdle )
			{
				return;
			}

			downloadUrlBase = string.Empty;
			downloadFiles.Clear();
			DoneCount = 0;
			SingletonMonoBehaviour< ApiRequestManager >.Instance.TimeoutSecond = CHECK_TIMEOUT_SECOND;
			SingletonMonoBehaviour< ApiRequestManager >.Instance.RequestDownload( OnFileCheckResult, filesets );
			state = State.Check;
		}

		// ファイルチェック処理の応答
		private void OnFileCheckResult( ApiRequestResult result )
		{
			// On failure nothing is queued, but the state still returns to Idle and OnCheckEnd
			// receives the failed result.
			if ( result.IsSucceed() )
			{
				SingletonMonoBehaviour< ApiRequestManager >.Instance.SetEnableIndicator( true );

				DownloadResponse response = result.response_parameter as DownloadResponse;
				if ( response != null )
				{
					SaveDataManager saveDataManager = SingletonMonoBehaviour< SaveDataManager >.Instance;
					foreach ( DownloadFile file in response.files )
					{
						// A file is queued when the hash saved for its path differs from the
						// server digest, which also covers files that were never saved.
						if ( saveDataManager.LoadFileHash( file.path ) != file.digest )
						{
							downloadFiles.Add( file );
						}
					}

					downloadUrlBase = response.base_url;
				}

				SingletonMonoBehaviour< ApiRequestManager >.Instance.SetEnableIndicator( false );
			}

			state = State.Idle;
			OnCheckEnd( result );
		}

		/// <summary>
		/// ダウンロードの開始を行います。
		/// </summary>
		/// <param name="resume">レジューム設定。falseにするとタスクを最初から開始します。</param>
		public void StartDownload( bool resume = false )
		{
			if ( !IsIdle )
			{
				return;
			}

			// Resets the shared result to success so that a failure from an earlier run does not
			// carry into this one.
			downloadResult.status_code = HttpStatusCode.Ok;
			downloadResult.response_parameter.result_code = ApiResultCode.Ok;
			downloadResult.IsDispose = false;

			// With resume true, DoneCount is kept and the run continues at the first file not yet
			// saved; otherwise every queued file is fetched again from index 0.
			if ( !resume && (DoneCount > 0) )
			{
				DoneCount = 0;
			}

			if ( downloadFiles.Count > 0 )
			{
				SingletonMonoBehaviour< ApiRequestManager >.Instance.SetEnableIndicator( true );
				state = State.Download;
				StartCoroutine( DownloadCoroutine() );
			}
			else
			{
				OnDownloadEnd( downloadResult );
			}
		}

		// ダウンロード処理
		private IEnumerator DownloadCoroutine()
		{
			SaveDataManager save = SingletonMonoBehaviour< SaveDataManager >.Instance;
			// DoneCount is both the loop index and the progress counter, and only
			// ExecuteDownloadFinish moves it forward.
			while ( DoneCount < downloadFiles.Count )
			{
				int oldCnt = DoneCount;
				client.Url = downloadUrlBase + "/" + downloadFiles[ oldCnt ].path;
				client.Request();

				// Polls once per frame until the callback advances DoneCount. If a failure or a
				// dispose sets the state to Idle instead, the coroutine quits without saving the
				// hash.
				while ( oldCnt == DoneCount )
				{
					if ( state == State.Idle )
					{
						yield break;
					}
					yield return null;
				}

				// The hash is recorded only after the file was verified and written, so a later
				// check skips this file but still queues any that did not finish.
				save.SaveFileHash( downloadFiles[ oldCnt ].path, downloadFiles[ oldCnt ].digest );
			}

			// Listeners run before the state returns to Idle, so a StartDownload call made inside
			// them is dropped; the failure and dispose paths follow the same order.
			OnDownloadEnd( downloadResult );
			state = State.Idle;
		}

		// ダウンロード完了
		private void ExecuteDownloadFinish( WWW www )
		{
			downloadResult.status_code = Utils.GetHttpStatusCode( www );

			// ファイルのダウンロードとファイルの整合性に問題が無いかを判定
			if ( string.IsNullOrEmpty( www.error ) && FileConsistencyCheck( www.bytes, downloadFiles[ DoneCount ].digest ) )
			{
				// ファイルを保存
				string saveBasePath = SystemUtils.GetAssetSavePath();
				string savePath = saveBasePath + "/" + downloadFiles[ DoneCount ].path;
				try
				{
					// 保存先が保存フォルダ内に収まっているかを確認
					if ( !IsPathInDirectory( saveBasePath, savePath ) )
					{
						// The resulting IOException is handled by the general catch and becomes
						// ApiResultCode.Unknown.
						throw new IOException( "Invalid download file path: " + downloadFiles[ DoneCount ].path );
					}

					// 保存先のディレクトリが無ければ作る
					string saveDirectoryPath = System.IO.Path.GetDirectoryName( savePath );
					if ( !Directory.Exists( saveDirectoryPath ) )
					{
						Directory.CreateDirectory( saveDirectoryPath );
					}

					File.WriteAllBytes( savePath, www.bytes );
					downloadResult.result_code = ApiResultCode.Ok;
				}
				catch ( FileNotFoundException e )
				{
					// Write errors become result codes instead of leaving the WWW callback; only
					// FileNotFoundException maps to NyankoNone.
					Debug.LogException( e );
					downloadResult.error_message = e.Message;
					downloadResult.result_code = ApiResultCode.NyankoNone;
				}
				catch ( Exception e )
				{
					Debug.LogException( e );
					downloadResult.error_message = e.Message;
					downloadResult.result_code = ApiResultCode.Unknown;
				}
			}
			else
			{
				downloadResult.error_message = www.error;
				downloadResult.result_code = ApiResultCode.Unknown;
			}

			// Success only moves DoneCount forward for the coroutine. A failure is reported at
			// once and sets the state to Idle, which makes the coroutine quit.
			if ( downloadResult.IsSucceed() )
			{
				++DoneCount;
			}
			else
			{
				OnDownloadEnd( downloadResult );

				state = State.Idle;
			}
		}

		// 途中経過の監視でタイムアウトかユーザー都合でのキャンセル
		private void ExecuteDownloadDispose()
		{
			// Reached when HttpClient flags a dispose, here after a 60-second stall. It is
			// reported as a timeout with IsDispose set, so listeners can tell it apart from a
			// failed request.
			downloadResult.status_code = HttpStatusCode.RequestTimeout;
			downloadResult.result_code = ApiResultCode.Unknown;
			downloadResult.IsDispose = true;

			OnDownloadEnd( downloadResult );

			state = State.Idle;
		}

		// パスが指定フォルダ内に収まっているかの判定
		private static bool IsPathInDirectory( string baseDirectory, string path )
		{
			// Both paths are resolved first, and the base gets exactly one trailing separator.
			// With base /s/a, the path /s/a/../x resolves to /s/x and fails, and /s/ab/x also
			// fails instead of matching by prefix.
			string baseFullPath = System.IO.Path.GetFullPath( baseDirectory + "/" )
				.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			string fullPath = System.IO.Path.GetFullPath( path );
			return fullPath.StartsWith( baseFullPath, StringComparison.Ordinal );
		}

		// ファイル保管後の整合性チェック
		private bool FileConsistencyCheck( byte[] downloadData, string digest )
		{
			// Computes the MD5 of the downloaded bytes as lowercase hex and compares it exactly
			// with the server digest; for example, bytes 0x0A 0xFF become 0aff.
			byte[] hash = MD5.Create().ComputeHash( downloadData );

			string builder = string.Empty;
			foreach ( byte h in hash )
			{
				builder += string.Format( "{0:X2}", h );
			}

			builder = builder.ToLower();

			return ( digest == builder );
		}

		// ダウンロード終了時のインジケーター非表示
		private void OnDownloadEndSelf( ApiRequestResult result )
		{
			SingletonMonoBehaviour< ApiRequestManager >.Instance.SetEnableIndicator( false );
		}
	}
}
