/*
 * Reveals the Battle report's material slots one after another. ResetParameter hides every child
 * and sets how many to show, and Activate starts the run. While Active, Update shows the next
 * child and plays its clip each time the delay elapses, then waits for all clips to stop and
 * returns to Idle. ForceEnd shows them all at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 次の素材を一定の間隔ごとに光らせる
/// </summary>
public class InterimReportMaterialController : MonoBehaviour {
	public enum Phase {
		Idle,
		Active,
	}

	private List<Transform> materials = new List<Transform>();
	private List<Transform>.Enumerator materialIt;


	private int getMaterialNum;
	private int startedMaterialNum;

	/// <summary>アニメーション遅延(s)</summary>
	[Tooltip("アニメーション遅延(s)")]
	public float animationDelaySecond = 0.5f;
	private float delayTimer;

	#region properies
	private Phase phase;
	public bool IsIdle { get { return phase == Phase.Idle; } }
	#endregion


	void Awake() {
		for (int i = 0; i < transform.childCount; ++i) {
			Transform child = transform.GetChild(i);
			this.materials.Add(child);
		}

		ResetParameter(0);
	}

	// Update is called once per frame
	void Update () {
		switch (phase) {
		case Phase.Idle:
			break;
		case Phase.Active:
			if (!UpdateActive()) {
				break;
			}
			phase = Phase.Idle;
			break;
		}
	}
	
	/// <summary>パラメータリセット</summary>
	/// <param name="num">光らせる素材の個数</param>
	public void ResetParameter(int num) {
		// num must not exceed the child count, since slots are indexed directly.
		getMaterialNum = num;
		startedMaterialNum = 0;

		foreach (Transform child in materials) {
			child.gameObject.SetActive(false);			
		}

		materialIt = materials.GetEnumerator();
		materialIt.MoveNext();
	}

	public void Activate() {
		// A zero timer makes the first material appear on the first Active frame.
		delayTimer = 0f;
		phase = Phase.Active;
	}

	public void ForceEnd() {
		for (int i = 0; i < getMaterialNum; ++i) {
			materials[i].gameObject.SetActive(true);
			Animation aMat = materials[i].GetComponent<Animation>();
			if (aMat.isPlaying) {
				aMat[aMat.clip.name].time = aMat[aMat.clip.name].length;
			}
		}
		startedMaterialNum = getMaterialNum;
	}

	private bool UpdateActive() {
		// まだ光らせていない素材がある。
		if (getMaterialNum > startedMaterialNum) {
			delayTimer -= Time.deltaTime;
			
			if (delayTimer <= 0f) {
				materials[startedMaterialNum].gameObject.SetActive(true);
				Animation animation = materials[startedMaterialNum].GetComponent<Animation>();
				animation.Play();

				++startedMaterialNum;
				// Adding keeps the overshoot. With a 0.5 s delay and 0.2 s frames the timer goes
				// -0.2 (start, now 0.3), then 0.1, then -0.1 (start, now 0.4).
				delayTimer += animationDelaySecond;
			}
		}
		else {
			foreach (Transform child in materials) {
				if (!child.gameObject.activeSelf) { continue; }
				
				Animation animation = child.GetComponent<Animation>();
				if (animation.isPlaying) { return false; }
			}

			return true;
		}

		return false;
	}
}
