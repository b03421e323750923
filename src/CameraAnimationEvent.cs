/*
 * Handles the SetStartTrigger animation event by calling setStart on the Controller's run-game
 * player.
 */
using UnityEngine;

public class CameraAnimationEvent : MonoBehaviour {

	void SetStartTrigger(){
		Controller.getInstance().rungame.Player.setStart();
	}
}
