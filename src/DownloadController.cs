/*
 * Runs a file check and, when files are found, a download through the FileDownloader on this
 * GameObject, advancing one step per frame. Activate moves it from Idle to Check, and the
 * downloader's end events advance each Wait step. A download loads a progress scene additively,
 * feeds it the done and total counts, then tears it down. Returning to Idle writes any captured
 * data version to MasterData. A failure moves to Dispose and passes the result to the caller's
 * error callback.
 */
using UnityEngine;
using System;
using Data;

public class DownloadController : MonoBehaviour
{
	private string DOWNLOAD_SCENE_NAME = "Download";


	/// <summary>
	/// Update acts only in Check and Download; Idle accepts Activate, while Dispose ignores both
	/// until ForceEnd.
	/// </summary>
	private enum Phase
	{
		Idle,
		Check,
		Download,
		Dispose,
	}

	private enum CheckStep
	{
		Start,
		Wait,
		End,
	}

	private enum DownloadStep
	{
		Start,
		Init,
		Wait,
		End,
	}

	private Network.FileDownloader downloader;
	private Transform downloadSceneRoot;
	private ProgressController progressController;
	private Action<Network.Api.ApiRequestResult> onErrorCallback;

	private Network.Api.DataModel.DownloadFileset[] downloadFilesets;

	/// <summary>
	/// Seconds the finished progress screen stays up; the End step counts this field itself down,
	/// about 180 frames for 3.0 at 60 frames per second.
	/// </summary>
	[SerializeField]
	private float afterEndWaitSecond = 3.0f;


    /** ダウンロードの進行状態を保持する.*/
    private Phase phase;
    /** フェーズ内の処理ステップを保持する.*/
    private int step;

	/** ファイルチェックだけを行いたい場合はtrue */
	public bool IsFileCheckOnly = false;

	/** ダウンロード時のデータバージョン.次回起動時に設定する*/
	private string downloadDataVersion = string.Empty;


	public bool IsIdle {
		get {
			return phase == Phase.Idle;
		}
	}
	
	public bool IsDisplay {
		get;
		set;
	}

	public int downloadFileCount{
		get{
			if(downloader == null){
				return (0);	
			} 
			return (downloader.TotalCount);	
		}	
	}

	/// <summary>
	/// Requires a FileDownloader on this GameObject; any IsFileCheckOnly set before Start is reset
	/// to false here.
	/// </summary>
	void Start ()
	{
		downloader = GetComponent<Network.FileDownloader> ();
		downloader.OnCheckEnd += this.OnCheckEnd;
		downloader.OnDownloadEnd += this.OnDownloadEnd;
		IsDisplay = true;
		IsFileCheckOnly = false;
	}

	void Update ()
	{
		switch (phase) {
		case Phase.Check:
			updateCheck ();
			break;
		case Phase.Download:
			updateDownload ();
			break;
		}
	}
	
	/// <summary>
	/// Ignored unless Idle, so a second call during a run is dropped; the data version is captured
	/// from the API manager's last result as Check begins.
	/// </summary>
	public void Activate (Action<Network.Api.ApiRequestResult> onError, params Network.Api.DataModel.DownloadFileset[] filesets)
	{
		if (!IsIdle) {
			return;
		}
		
		onErrorCallback = onError;
		downloadFilesets = filesets;
		ChangePhase (Phase.Check);
	}
	
	/// <summary>
	/// Clearing the version first keeps the switch to Idle from writing it to MasterData; this is
	/// the way out of Dispose.
	/// </summary>
	public void ForceEnd ()
	{
		DestroyDownloadScene ();
		downloadDataVersion = string.Empty;
		ChangePhase (Phase.Idle);
	}

	private void updateCheck ()
	{
		// step holds the index of a CheckStep; Wait advances only when OnCheckEnd reports success.
		switch ((CheckStep)step) {
		case CheckStep.Start:
			downloader.StartFileCheck (downloadFilesets);
			nextStep ();	
			break;
		case CheckStep.Wait:
			// on eventEnd.
			break;
		case CheckStep.End:
			// With IsFileCheckOnly set, or with no files to fetch, it returns to Idle without
			// downloading; the version is stored only when no files remain to fetch.
			if (0 < downloader.TotalCount && IsFileCheckOnly == false) {
				// ダウンロード対象があった場合
				ChangePhase (Phase.Download);
			} else {
				// ダウンロード対象がなかった場合
				if (0 < downloader.TotalCount) {
					downloadDataVersion = string.Empty;
				}
				ChangePhase (Phase.Idle);
			}
			break;
		}
	}


	//ダウンロード用にロードするべき画面を指定
	public void SetDownloadSceneName(string str){
		DOWNLOAD_SCENE_NAME = str;	
	}

	private void updateDownload ()
	{
		switch ((DownloadStep)step) {
		case DownloadStep.Start:
			Application.LoadLevelAdditive (DOWNLOAD_SCENE_NAME);
			nextStep ();
			break;
		case DownloadStep.Init:
			// Expects the loaded scene to contain an object named DownloadRoot with a
			// ProgressController below it.
			downloadSceneRoot = GameObject.Find ("DownloadRoot").transform;
			progressController = downloadSceneRoot.GetComponentInChildren<ProgressController> ();
			progressController.IsDisplay = IsDisplay;
			progressController.Total = downloader.TotalCount;
			downloader.StartDownload (false);
			nextStep ();	
			break;
		case DownloadStep.Wait:
			progressController.Current = downloader.DoneCount;
			// on eventEnd.
			break;
		case DownloadStep.End:
			// Counts the field down by frame time; once it reaches zero or below, the scene is
			// removed and IsDisplay restored to true.
			afterEndWaitSecond -= Time.deltaTime;
			if (0 < afterEndWaitSecond) {
				break;
			}
			
			DestroyDownloadScene ();
            IsDisplay = true;
			ChangePhase (Phase.Idle);
			break;
		}
	}

	private void OnCheckEnd (Network.Api.ApiRequestResult result)
	{
		// On failure with no error callback set, the phase and step stay at Wait.
		if (result.IsSucceed ()) {
			nextStep ();	
		} else {
			if (onErrorCallback != null) {
				ChangePhase (Phase.Dispose);
				onErrorCallback (result);
			}
		}
	}
	
	private void OnDownloadEnd (Network.Api.ApiRequestResult result)
	{
		if (result.IsSucceed ()) {
			progressController.Current = downloader.DoneCount;
			nextStep ();	
		} else {
			if (onErrorCallback != null) {
				ChangePhase (Phase.Dispose);
				onErrorCallback (result);
			}
		}
	}

	
	private void DestroyDownloadScene ()
	{
		progressController = null;
		if (downloadSceneRoot != null) {
			Destroy (downloadSceneRoot.gameObject);
			downloadSceneRoot = null;
		}
	}

    /**
	 * フェーズ切り替え.
	 */
	private void ChangePhase (Phase setPhase)
	{
		// Every phase change resets step to 0, the Start value of both step enums.
		phase = setPhase;
		switch (phase) {
		case Phase.Check:
			Network.Api.ApiRequestResult cResult = Network.Api.ApiRequestManager.Instance.LastResult;
			downloadDataVersion = cResult.response_parameter.data_version;
			break;
		case Phase.Idle:
			//ダウンロード護衛はバージョン情報を保持しておく.次回起動時に使う
			if (downloadDataVersion != string.Empty) {
				MasterData.Instance.DataVersion = downloadDataVersion;
			}
			break; 
		}
		step = 0;
	}

	private void changeStep (int nextStep)
	{
		step = nextStep;
	}

	private void nextStep ()
	{
		step ++;
	}

}
