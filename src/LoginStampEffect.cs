/*
 * Relays a finished stamp animation to Popup when one is set.
 */
using UnityEngine;

public class LoginStampEffect : MonoBehaviour 
{
	public FirstLoginBonusPopup Popup { get; set; }
	
	private void OnFnishAnime()
	{
		if ( Popup != null )
		{
			Popup.OnFinishStampAnime ();
		}
	}
}
