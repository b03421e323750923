/*
 * Runs an HTTP request through Unity's WWW inside a coroutine and reports the outcome as exactly
 * one of three events. Request serializes bodyJson and sends it with the extra headers.
 * WatchResponse then polls each frame against an overall timeout and a stall timeout, and either
 * timeout sets the dispose flag. After the event fires, the WWW object is disposed.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Network
{
	/// <summary>
	/// HTTPクライアントクラス。
	/// </summary>
	public class HttpClient : MonoBehaviour
	{
		public delegate void DisposeCallback();
		public delegate void FinishCallback(WWW www);

		/// <summary>
		/// 通信完了
		/// </summary>
		public event FinishCallback OnDone = delegate(WWW www) {};
		/// <summary>
		/// 通信失敗
		/// </summary>
		public event FinishCallback OnError = delegate(WWW www) {};
		/// <summary>
		/// 破棄された
		/// </summary>
		public event DisposeCallback OnDispose = delegate() {};

		/// <summary>
		/// The request in flight, shared by RequestCoroutine, WatchResponse and Reset.
		/// </summary>
		private WWW www;

		/// <summary>
		/// リクエスト先のURL
		/// </summary>
		public string Url { get; set; }

		/// <summary>
		/// 接続のタイムアウトまでの時間を定義します(秒単位)
		/// 0未満を指定するとタイムアウトは発生しない
		/// </summary>
		public float TimeOutSecond { get; set; }

		/// <summary>
		/// 進捗状況のタイムアウトまでの時間を定義します(秒単位)
		/// 0以下を指定するとタイムアウトは発生しない
		/// </summary>
		public float ProgressTimeOutSecond { get; set; }

		/// <summary>
		/// 破棄フラグ
		/// </summary>
		public bool IsDispose { get; set; }

		/// <summary>
		/// POSTする文字
		/// </summary>
		public JsonData bodyJson { get; set; }

		/// <summary>
		/// 追加ヘッダー
		/// </summary>
		public Dictionary<string,string> headers { get; set; }

		void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public void Initialize()
		{
			Url = string.Empty;
			IsDispose = false;
			TimeOutSecond = -1.0f;
			ProgressTimeOutSecond = -1.0f;
			bodyJson = new JsonData();
			headers = new Dictionary<string,string>();
		}

		/// <summary>
		/// リセットを行います。
		/// </summary>
		public void Reset()
		{
			// Stops a running request without raising any event, then restores the defaults.
			StopAllCoroutines();
			if ( www != null )
			{
				www.Dispose();
				www = null;
			}

			Initialize();
		}

		public void Request()
		{
			StartCoroutine( RequestCoroutine() );
		}

		/// <summary>
		/// Only sets the flag. RequestCoroutine reads it after WatchResponse ends and then raises
		/// OnDispose instead of OnError or OnDone.
		/// </summary>
		public void Dispose()
		{
			IsDispose = true;
		}

		private IEnumerator RequestCoroutine()
		{
			string jsonText = JsonMapper.ToJson( bodyJson );
			byte[] postData = Encoding.Default.GetBytes( jsonText );

			// Unity's WWW sends a GET when the post data is null and a POST otherwise.
			if ( postData.Length == 0 )
			{
				www = new WWW( Url, null, headers );
			}
			else
			{
				www = new WWW( Url, postData, headers );
			}

			yield return StartCoroutine( WatchResponse() );

			if ( IsDispose )
			{
				OnDispose();
			}
			else if ( !string.IsNullOrEmpty( www.error ) )
			{
				OnError( www );
			}
			else
			{
				OnDone( www );
			}

			// The object is disposed right after the event, so listeners must read bytes and error
			// inside the callback.
			www.Dispose();
		}

		private IEnumerator WatchResponse()
		{
			float startTime = Time.realtimeSinceStartup;
			float progressCheckTime = startTime;
			float oldProgress = 0.0f;

			// Both timers use realtimeSinceStartup, which ignores Time.timeScale. For example,
			// with ProgressTimeOutSecond at 60, if progress stays at 0.4 from 10 s to 70 s, the
			// request is disposed; any rise in progress resets the stall timer.
			while ( !www.isDone )
			{
				bool isDispose = false;
				// A value of 0 disposes the request on the first frame in which it is not yet
				// done.
				if ( TimeOutSecond >= 0.0f )
				{
					float progressTime = Time.realtimeSinceStartup - startTime;
					if ( (progressTime) >= TimeOutSecond )
					{
						isDispose = true;
					}
				}

				if ( ProgressTimeOutSecond > 0.0f )
				{
					if ( oldProgress < www.progress )
					{
						oldProgress = www.progress;
						progressCheckTime = Time.realtimeSinceStartup;
					}
					else
					{
						float progressTime = Time.realtimeSinceStartup - progressCheckTime;
						if ( progressTime >= ProgressTimeOutSecond )
						{
							isDispose = true;
						}
					}
				}

				if ( isDispose )
				{
					Dispose();
					break;
				}

				yield return null;
			}
		}
	}
}
