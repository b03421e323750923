using UnityEngine;

/// <summary>
/// Shows web pages (notices, help, terms) over the game in a view sized to the screen. Nothing is
/// drawn here: the page asked for and the view's size are kept, so the caller's flow can see what
/// would be on screen.
/// </summary>
public class WebViewManager : MonoBehaviour
{
	private int screenWidth;
	private int screenHeight;

	/// <summary>Size of the screen the view is laid out in.</summary>
	public int ScreenWidth { get { return screenWidth; } }
	public int ScreenHeight { get { return screenHeight; } }

	/// <summary>The page shown, or null when hidden.</summary>
	public string CurrentUrl { get; private set; }

	public bool IsVisible
	{
		get { return !string.IsNullOrEmpty(CurrentUrl); }
	}

	public void SetScreenSize(int width, int height)
	{
		screenWidth = width;
		screenHeight = height;
	}

	public void Show(string url)
	{
		CurrentUrl = url;
		Debug.Log("WebView: " + url);
	}

	public void Hide()
	{
		CurrentUrl = null;
	}
}
