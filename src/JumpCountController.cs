/*
 * Shows a row of up to six jump marks. Awake finds each slot and its fill child. Initialize hides
 * slots beyond the maximum and shortens the base sprite to match. SetJumpCount runs a coroutine
 * that lights fills one at a time and clears the rest.
 */
using UnityEngine;
using System.Collections;

public class JumpCountController : MonoBehaviour {

	UISprite baseSprite;

	UISlider jumpGauge;

	private const int jumpMaxNum = 6;

	readonly private string[] jumpNames = {
		"Jump1", "Jump2", "Jump3", "Jump4", "Jump5", "Jump6"
	};

	Transform[] jumps = new Transform[jumpMaxNum];

	private const string jumpForeName = "jumpFore";
	Transform[] jumpFores = new Transform[jumpMaxNum];
	Animation[] jumpForesAnimation = new Animation[jumpMaxNum];
	private int jumpBackHeight;

	void Awake() {
		baseSprite = transform.FindChild("Base").GetComponent<UISprite>();

		for (int i = 0; i < jumps.Length; ++i) {
			jumps[i] = transform.FindChild(jumpNames[i]);
			
			jumpFores[i] = transform.FindChild(jumpNames[i] + "/" + jumpForeName);
			jumpForesAnimation[i] = jumpFores[i].GetComponent<Animation>();
		}

		jumpBackHeight = transform.FindChild(jumpNames[0] + "/jumpBack").GetComponent<UISprite>().height;

		SetJumpCount(0);
	}

	public void Initialize(int max) {
		for (int i = 0; i < jumps.Length; ++i) {
			if (i < max) { continue; }

			jumps[i].gameObject.SetActive(false);

			// max 4 hides slots 4 and 5 and shrinks the base by two jumpBack heights.
			baseSprite.height -= jumpBackHeight;
		}

		SetJumpCount(max);
	}

	public void SetJumpCount(float value) {
		// A new count stops an unfinished reveal; fills already shown stay.
		StopAllCoroutines();
		StartCoroutine(animationCoroutine(value));
	}

	private IEnumerator animationCoroutine(float value) {
		for (int i = 0; i < jumpFores.Length; ++i) {
			// Slot i is filled when value exceeds i, so 2.5 fills slots 0 to 2.
			if (value > i) {
				if (!jumpFores[i].gameObject.activeSelf) {
					// Each newly filled slot waits 0.05 s first; cleared slots are hidden at once.
					yield return new WaitForSeconds(0.05f);
					jumpFores[i].gameObject.SetActive(true);
					jumpForesAnimation[i].Play();
				} 
			}
			else {
				jumpFores[i].gameObject.SetActive(false);
			}
		}
		yield return 1;
	}
}
