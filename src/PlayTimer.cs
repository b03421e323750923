/*
 * Accumulates time while the run has started and the player is alive, and shows it as minutes,
 * seconds and hundredths.
 */
using UnityEngine;

public class PlayTimer : MonoBehaviour {

	private Controller controller;

	public UILabel label;

	private float timer;

	void Update() {

		if(controller.rungame.is_start && !controller.rungame.Player.IsDeath){
			timer += Time.deltaTime;
		}

		// At 125.5 s this gives 2 min, 5 s and 12550 % 100 = 50, shown as 02:05.50.
		int min = (int)timer / 60;
		int sec = (int)timer - min * 60;
		int ms = (int)((timer) * 100);

		label.text = min.ToString("00") + ":" + sec.ToString("00") + "." + (ms % 100).ToString("00");
		
	}



	void Start () {
		controller = Controller.getInstance();
	
		timer = 0;
	}


}
