/*
 * Slides the object back and forth along X. The first pass lerps from the starting position toward
 * |start.x| + maxPositionX over moveTime seconds. Once x reaches maxPositionX, the object snaps to
 * minPositionX and then repeats min-to-max passes. Y and Z keep their current values.
 */
using UnityEngine;


public class MoveObject : MonoBehaviour {
	
	public float moveTime = 30.0f;		// 移動にかける時間
	public float minPositionX = -300;	// はねかえる最小X座標
	public float maxPositionX = 300;	// はねかえる最大X座標
    

    // タイマー
    private float animeTimer = 0;

	private bool isLoop = false;		// ループしているか
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
        Debug.Log("MoveObject");
	}
	
	// Update is called once per frame
	void Update () {
        // 移動先を計算
        float percent = animeTimer / moveTime;

		if (isLoop == true) {
			transform.localPosition = Vector3.Lerp(new Vector3(minPositionX, transform.localPosition.y, transform.localPosition.z), 
			                                       new Vector3(maxPositionX, transform.localPosition.y, transform.localPosition.z),
			                                       percent);
		} else {
			// Example: with start x -100 and max 300, the target is 400. x reaches 300 at percent
			// 0.8, which is 24 s of the default 30.
			transform.localPosition = Vector3.Lerp(startPosition, 
			                                       new Vector3(Mathf.Abs(startPosition.x) + maxPositionX, transform.localPosition.y, transform.localPosition.z), 
			                                       percent);
		}
        // 移動演出の描画処理
        animeTimer += Time.deltaTime;

		// 最大X座標を超えたら再設定する
		var pos = transform.localPosition;
		// Resets the timer, so each looping pass from min to max takes the full moveTime.
		if (pos.x >= maxPositionX) {
			transform.localPosition = new Vector3(minPositionX, transform.localPosition.y, transform.localPosition.z);
			animeTimer = 0;
			isLoop = true;
		}
    }
}
