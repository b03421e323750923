/*
 * Popup parameter carrying a single message string.
 */
using UnityEngine;

public class SamplePopupParam : PopupParamBase
{
	public string message { get; set; }
}
