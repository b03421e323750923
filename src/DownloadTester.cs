/*
 * Manual test harness for FileDownloader: buttons start a check of DownloadFileset.OtherFiles,
 * start the download, or load the RunGameLoad scene, while Update shows progress.
 */
using UnityEngine;
using Network.Api.DataModel;
using UnityEngine.UI;
using Network.Api;

public class DownloadTester : MonoBehaviour
{
	private Network.FileDownloader downloader;
	private Text textArea;
	
	bool downloading;
	
	public DownloadTester ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		// Needs a Text on an object named Info and a FileDownloader on this GameObject; the end
		// handlers subscribed here do nothing.
		textArea = GameObject.Find("Info").GetComponent<Text>();
		downloader = GetComponent<Network.FileDownloader>();
		downloader.OnCheckEnd += this.OnCheckEnd;
		downloader.OnDownloadEnd += this.OnDownloadEnd;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shown as DL:done/total each frame once OnClickDownload has set the flag.
		if(downloading == true){
			textArea.text = "DL:" + downloader.DoneCount + "/" + downloader.TotalCount;
		}
	}
	
	
	public void OnClickCheck()
	{
		downloader.StartFileCheck(DownloadFileset.OtherFiles);
	}
	
	public void OnClickDownload()
	{
		downloading = true;
		downloader.StartDownload(false);
	}
	
	public void OnClickNextScene()
	{
		Application.LoadLevel("RunGameLoad");	
	}
	
	 private void OnCheckEnd(ApiRequestResult result)
    {
    }
		
	 private void OnDownloadEnd(ApiRequestResult result)
    {
    }
}
