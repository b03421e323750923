/*
 * Holds a display title that DebugEditScrollController reports instead of the object name.
 */
using UnityEngine;

public class PageTitle : MonoBehaviour {
	public string Title = "Title";
}
