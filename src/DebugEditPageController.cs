/*
 * Shows the scroll view's centered item text in the title label by subscribing, at Start, to
 * OnCenterChange of the DebugEditScrollController found by path.
 */
using UnityEngine;

public class DebugEditPageController : MonoBehaviour {
	
    private UILabel title;

    void Start ()
    {
        title   = transform.FindChild("title").GetComponent<UILabel>();

        var scroll = GameObject.Find( "UI Root (2D)/Camera/Top/Scroll View" ).GetComponent<DebugEditScrollController>();
        scroll.OnCenterChange += OnCenterChange;
    }
	
    private void OnCenterChange( string text )
    {
        title.text  = text;
    }
}
