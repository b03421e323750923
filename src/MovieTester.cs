/*
 * Plays the movie at moviePath full screen with landscape auto-rotation enabled, then restores the
 * previous orientation settings.
 */
using UnityEngine;

public class MovieTester : MonoBehaviour
{
	

	public string moviePath;
	
	public MovieTester ()
	{

	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnClickButton(){
		Play();
	}
	public void Play(){
		
		//前じょうほいぞん
		bool autoleft = Screen.autorotateToLandscapeLeft;
		bool autoright = Screen.autorotateToLandscapeRight;
		//横画面固定で
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		//ムービーだせ
		ScreenOrientation old = Screen.orientation;
		Screen.orientation = ScreenOrientation.AutoRotation;
		bool result = Handheld.PlayFullScreenMovie(moviePath, Color.black);
		Debug.Log("Movie result:" + result);
		//戻す
		Screen.autorotateToLandscapeLeft = autoleft;
		Screen.autorotateToLandscapeRight = autoright;
		Screen.orientation = old;
	}

}
