/*
 * Animates a falling on-screen particle. Each frame, the parent drifts by a random step, this
 * object spins, and its x and y scales swing independently between -1 and 1. When the parent
 * leaves x -0.6 to 0.6 or drops below y -1, init rerolls a start near the top along with new
 * speed, spin and scale rates.
 */
using UnityEngine;

public class ScreenDropObject : MonoBehaviour {
	Transform parent;

	float move_x, move_y, rotate_z, scale_x, scale_y;
	float scale_flg_x, scale_flg_y;
	
	void Start () {
		parent = this.transform.parent;
		init();
		// Start overrides init's position with a wider vertical range, -0.1 to 0.9, spreading the
		// first drops down the screen.
		parent.localPosition = new Vector3( Random.Range(-0.5f, 0.5f),Random.Range(-0.1f, 0.9f), 0);
	}

	void Update () {
		parent.Translate (move_x, move_y, 0);
		this.transform.Rotate(0f, 0f, rotate_z);

		Vector3 scales = this.transform.localScale;

		if (parent.localPosition.y < -1 ||
			parent.localPosition.x < -0.6f ||
			parent.localPosition.x > 0.6f)
		{
			init();

		}else{
			// Each scale reverses once it reaches 1 or -1; passing through zero mirrors the object
			// on that axis.
			if (scale_flg_x == 0) { scales.x = scales.x + scale_x; if (scales.x >= 1) { scale_flg_x = 1; } }
			else { scales.x = scales.x - scale_x; if (scales.x <= -1) { scale_flg_x = 0; } }
			
			if (scale_flg_y == 0) { scales.y = scales.y + scale_y; if (scales.y >= 1) { scale_flg_y = 1; } }
			else { scales.y = scales.y - scale_y; if (scales.y <= -1) { scale_flg_y = 0; } }
			
			this.transform.localScale = scales;
		}
	}

	void init () {
		parent.localPosition = new Vector3( Random.Range(-0.5f, 0.5f),Random.Range(0, 0.3f), 0);
		this.transform.Rotate(0f, 0f, Random.Range(0, 360));		
		move_x = Random.Range(-0.008f, 0.008f);
		move_y = Random.Range(-0.03f, -0.01f);
		rotate_z = Random.Range(-5f, 5f);
		scale_x = Random.Range(0.01f, 0.05f);
		scale_y = Random.Range(0.01f, 0.05f);
		// The integer Random.Range excludes its upper bound, so each flag starts as 0 or 1.
		scale_flg_x = Random.Range(0, 2);
		scale_flg_y = Random.Range(0, 2);
	}
}
