/*
 * Shows a download-style progress display: a counter label, a bar and a wait/finish icon,
 * refreshed every frame from Total and Current. Start finds the child widgets and the optional
 * download camera, then Initialize draws the first state. Update redraws from Ratio and switches
 * the icon once the ratio reaches 1.
 */
using UnityEngine;

public class ProgressController : MonoBehaviour
{
	public int  Total       { get; set; }
	public int  Current     { get; set; }
	public Format FormatType  { get; set; }

	/// <summary>
	/// Toggles the download camera's object when that camera was found, otherwise this object;
	/// before Start has run, the camera is not yet looked up, so this object is used.
	/// </summary>
	public bool IsDisplay
	{
		get
		{
			if( downloadCamera != null )
				return downloadCamera.gameObject.activeSelf;

			return gameObject.activeSelf;
		}

		set
		{
			if( downloadCamera != null )
				downloadCamera.gameObject.SetActive(value);
			else
				gameObject.SetActive(value);
		}
	}

	public enum Format
	{
		Default,
		Percentage,
	};

	private const string cameraPos = "DownloadRoot/UI Root (2D)/Camera";

	private UILabel        counterLabel;
	private UIProgressBar  progressBar;
	private GameObject     waitIcon;
	private GameObject     finishIcon;
	private Camera downloadCamera = null;

	void setCamera()
	{
		// Looked up only once; later calls keep the first camera found.
		if (downloadCamera != null)
			return;

		var obj = GameObject.Find(cameraPos);

		if (obj != null)
			downloadCamera = obj.GetComponent<Camera>();
	}

	private float Ratio
	{
		get
		{
			// Avoids dividing by zero; an empty total reads as no progress.
			if( Total == 0 )
			{
				return 0.0f;
			}
			// Clamped to 0..1, so Current above Total still shows a full bar, e.g. Current 30,
			// Total 120 gives 0.25.
			return Mathf.Clamp(  (float)Current / (float)Total, 0.0f, 1.0f );
		}
	}

	void Awake()
	{
		Total   = 0;
		Current = 0;
		FormatType = Format.Default;
	}

	// Use this for initialization
	void Start ()
	{
		setCamera();
		
		counterLabel = transform.FindChild( "Counter" ).GetComponent<UILabel>();
		progressBar  = transform.FindChild( "ProgressBar" ).GetComponent<UIProgressBar>();

		var icon = transform.FindChild( "Icon" );
		waitIcon   = icon.FindChild("Wait").gameObject;
		finishIcon = icon.FindChild("Finish").gameObject;

		Initialize();
	}

	// Update is called once per frame
	void Update ()
	{
		counterLabel.text = GetCountText();
		progressBar.value = Ratio;

		if( Ratio >= 1.0f )
		{
			// Icons are changed only when the wrong one is showing, so nothing is set again every
			// frame.
			if( finishIcon.activeSelf == false )
			{
				waitIcon.SetActive( false );
				finishIcon.SetActive( true );
			}
		} else {
			if( waitIcon.activeSelf == false )
			{
				waitIcon.SetActive( true );
				finishIcon.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Relies on the child references found in Start, so it must not run before Start.
	/// </summary>
	public void Initialize()
	{
		counterLabel.text = GetCountText();
		progressBar.value = Ratio;

		waitIcon.SetActive( true );
		finishIcon.SetActive( false );
	}

	#region Private Methods

	private string GetCountText()
	{
		if( FormatType == Format.Percentage)
		{
			// Percentage mode rounds the ratio, e.g. 0.254 becomes "25/100".
			return string.Format( "{0}/100", Mathf.RoundToInt( Ratio * 100.0f ) );
		}

		return string.Format( "{0}/{1}", Current, Total );
	}

	#endregion Private Methods
}
