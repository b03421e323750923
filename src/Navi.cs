/*
 * Moves a child NaviBox along a queue of path points and Euler angles that AddNaviData appends to,
 * once per FixedUpdate while the run game has started and neither the controller nor Lock holds
 * it. The current speed eases toward a target set by SetSpeed, Lock and UnLock. percent tracks
 * progress through the first point spacing; each time it passes a quarter, the front point is
 * dropped and BoneCount grows. GetFrontTransform uses the same queue to place a second box ahead
 * of the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Navi : SingletonMonoBehaviour<Navi> {

	public const int MeterAdjustment = 5;	//メートル調整値
    const float BASE_SPEED = 0.8f;			// プレイヤーの基礎スピード 80 km/h
    const int MIN_POINT = 4;					// 必要なNaviポイント数(ここからIPhysicsObjectをいじっていく)
    const int MIN_ANGLE = 1;
	/// <summary>
	/// Works out to 1/4 = 0.25, the part of percent that one point spacing covers.
	/// </summary>
	const float ONE_BONE_PERCENT = (1.0f / (float)MIN_POINT);	//1ボーン分の間隔を示すパーセント値

    /// <summary>
    /// Applied once per FixedUpdate: easing from 1.0 to 1.5 takes 25 steps, and from 1.5 back to
    /// 1.0 takes about 17.
    /// </summary>
    const float SPEED_ACCELERATION = 0.02f;   //速度を切り替える時の切り替わる時間[α/60秒]
    const float SPEED_DECELERATION = -0.03f;  //速度を切り替える時の切り替わる時間[α/60秒]

	List<Vector3> navipos = new List<Vector3>();		//プレイヤー用位置情報
	List<Vector3> naviangle = new List<Vector3>();		//プレイヤー用角度情報
	[HideInInspector] public int BoneCount;				//プレイヤー用情報の末尾ボーン番号
	Controller controller;

	GameObject navibox;		//メインのモデルを移動させるためのナビボックス
	GameObject subNavibox;	//滑らかな移動を実現するために補助用で動かすナビボックス

	float setSpeed = 1.0f;                  // 設定スピード値 1 = 80 km/h (常時変化します)
    float nowSpeed = 1.0f;                  // 今現在のスピード値 1 = 80 km/h (変化するまでに時間をかける為に利用)
	float percent = 0;						// ゲームスピードを乗算した移動量
	[HideInInspector] public float moveMeter;						// ゲームスピードを乗算した移動量
	bool isLock;							// ItemEffect中は0.8倍にならないようにここで固定する
	float beforeSpeed;							// isLockを行う前のスピードを持っておくため、直前のスピードを保持しておく変数

    GameObject windEffect; // 風のエフェクト

	protected override void LateAwake () {
		navibox = transform.FindChild("NaviBox").gameObject;
		subNavibox = transform.FindChild("SubNaviBox").gameObject;
		
		navibox.transform.position = Vector3.down * 13.0f;		//ここで猶予を作っておくのは音を鳴らすため
		
		navipos.Clear();	//プレイヤー用位置情報の初期化
		naviangle.Clear();	//プレイヤー用角度情報の初期化
		BoneCount = 0;		//プレイヤー用情報の末尾ボーン番号の初期化
	}

	void OnDestroy()
	{
		navibox = null;
		subNavibox = null;
        windEffect = null;

		navipos.Clear();
		naviangle.Clear();
		BoneCount = 0;
	}

	// Use this for initialization
	void Start () {
		controller = Controller.getInstance ();
		percent = 0;
		moveMeter = 0.0f;
		isLock = false;
		beforeSpeed = 0.0f;
        // Transform here is the navibox, so the effect is looked up under NaviBox.
        windEffect = this.Transform.FindChild("wind_effect").gameObject;
	}
	
	void FixedUpdate () {
		if (controller.is_lock)
				return;
		normalProc ();
	}

	void normalProc() {
		if (!controller.rungame.is_start || isLock)	return;
		// More than five points are needed so that five still remain for PointOnPath after the
		// front one is removed below.
		if (navipos.Count > MIN_POINT + MIN_ANGLE) {		//ポイントが最低値以上の時に動かす

            if (nowSpeed != setSpeed)
            {
                if (nowSpeed > setSpeed)
                {
                    nowSpeed += SPEED_DECELERATION;
                    if (nowSpeed < setSpeed) nowSpeed = setSpeed;
                }
                else if (nowSpeed < setSpeed)
                {
                    nowSpeed += SPEED_ACCELERATION;
                    if (nowSpeed > setSpeed) nowSpeed = setSpeed;
                }
            }
            moveMeter = BASE_SPEED * nowSpeed * Time.fixedDeltaTime;              // 移動量割合計算
			// The distance counter receives moveMeter times 50.
			controller.rungame.addMeter(moveMeter*10.0f*MeterAdjustment);	//距離を加算
			// Scales progress by the first spacing: points 8 units apart give 0.5, so a moveMeter
			// of 0.016 adds 0.008 and a quarter is reached in about 32 steps.
			float mov_data = MIN_POINT / Vector3.Distance(navipos[0], navipos[1]);	// ボーンの長さを 4.0f と考えパーセントを求める
			percent += moveMeter * mov_data;
			if (percent >= ONE_BONE_PERCENT)	//ボーンの幅よりも大きい場合
			{
				// Keeps the excess so motion stays continuous; at most one point is dropped per
				// step.
				percent -= ONE_BONE_PERCENT;		//オーバー分を保存しつつ
				navipos.RemoveAt(0);							//前にあるポイントを削除する
				naviangle.RemoveAt(0);							//前にあるポイントを削除する
				BoneCount++;									//プレイヤー用情報の末尾ボーン番号を増やす
			}

			Vector3[] posLerpPoint = navipos.GetRange (0, MIN_POINT + MIN_ANGLE).ToArray ();
			Vector3[] angleLerpPoint = naviangle.GetRange (0, 2).ToArray ();
			
			Transform nbTransform = navibox.transform;
			nbTransform.position = iTween.PointOnPath (posLerpPoint,percent);					//ポジションを移動させる
			// The blend factor percent / 0.25 runs from 0 to 1 between the first two angles.
			nbTransform.rotation = Quaternion.Lerp(Quaternion.Euler(angleLerpPoint[0]), Quaternion.Euler(angleLerpPoint[1]),(percent /ONE_BONE_PERCENT)*MIN_ANGLE);	//x後の値に移動できる角度を変化させる
		}
	}


	//ボーン位置のプレイヤー情報を渡す前方ボーンNumber後のボーン情報を渡す。(x.x等を置くと変化する)
	public Transform GetFrontTransform(int boneNum , float perBase = 0){	//ボーン位置のプレイヤー情報を渡す前方ボーンNumber後のボーン情報を渡す
		//ボーン数が足りなくなると桁見ちがう	.
		while(perBase > 1)
		{
			// Whole units of perBase above 1 move into boneNum: 2.5 becomes two more bones and
			// 0.5, while exactly 1 stays as it is.
			perBase -- ;
			boneNum ++ ;
		}
		
		float percentFrontTarget = percent;	//ボーン位置のプレイヤー情報を渡す。
		// Each perBase unit counts as a quarter of percent and is added to the player's current
		// progress.
		percentFrontTarget = (perBase / MIN_POINT) + percentFrontTarget;

		// The clamp keeps five points available from boneNum for the GetRange below.
		if (boneNum > navipos.Count - MIN_POINT - 1) {
			//オーバー時補完
			boneNum = navipos.Count - MIN_POINT - 1;
		}

		Transform sbTransform = subNavibox.transform;
		
		if (boneNum < 0 || percentFrontTarget < 0) {
			//足りなくなる時直線で進む
			
			sbTransform.position = navipos[0];
			sbTransform.rotation = Quaternion.Euler(naviangle[0]);
			// Falls back to a straight line from the front point along this object's forward axis,
			// four units per bone.
			sbTransform.position += transform.TransformDirection (Vector3.forward) * ((boneNum + perBase)*MIN_POINT);
		}else{
			Vector3[] posLerpPoint = navipos.GetRange (boneNum, MIN_POINT + MIN_ANGLE).ToArray ();
			sbTransform.position = iTween.PointOnPath (posLerpPoint, percentFrontTarget);					//ポジションを移動させる
			Vector3[] angleLerpPoint = naviangle.GetRange (boneNum, MIN_ANGLE + MIN_ANGLE).ToArray ();
            // The slerp factor is progress times four, and Unity clamps it to 0..1.
            sbTransform.rotation = Quaternion.Slerp(Quaternion.Euler(angleLerpPoint[0]), Quaternion.Euler(angleLerpPoint[1]), percentFrontTarget * MIN_POINT);
		}

		// Always the same subNavibox transform, so each call overwrites the previous result.
		return sbTransform;

	}

	//追加するデータは手数ですがx,y,zの様に複数に達する必要があります。
	public bool AddNaviData(Vector3[] pos_list, Vector3[] angle_list){
		// Mismatched lengths leave both lists unchanged.
		if(pos_list.Length != angle_list.Length){
			//データ量が一致しなければ追加不可
			return false;
		}

		//データを削る(重複防止)
		int nowCount = navipos.Count - 1;
		// The old last point is removed so the first new point takes its place; two empty arrays
		// still remove it.
		if (nowCount >= 0) {
			navipos.RemoveAt (nowCount);
			naviangle.RemoveAt (nowCount);
		}

		//データを追加
		foreach (var val in pos_list) {
			navipos.Add (val);
		}
		foreach (var val in angle_list) {
			naviangle.Add (val);
		}

		return true;
	}

    /// <summary>
    /// 速度を設定する。
    /// </summary>
    /// <param name="speed">設定する速度(0~200)</param>
    /// <param name="isQuickly">trueならそのまま即座にダッシュする</param>
    public void SetSpeed(float speed, bool isQuickly = false)
    {
		// Takes a percentage: 150 becomes 1.5, so the box moves at 1.5 times the base speed.
		setSpeed = speed / 100.0f;
        if (isQuickly) nowSpeed = setSpeed;
        checkWindEffect();
    }
	
	//スピードを固定する
	public void Lock(bool isShutDown = true)
	{
        // Saved for UnLock; with isShutDown movement halts in place, otherwise the box eases down
        // to zero.
        beforeSpeed = setSpeed;
		if(isShutDown) {
			isLock = true;
		}else{
			SetSpeed(0);
		}
	}
	
	public void UnLock(float speed = 0.0f)
	{
		isLock = false;
		
		speed /= 100.0f;
		// Restores the target saved by Lock; a positive speed raises it if larger and sets
		// nowSpeed to that speed at once, so beforeSpeed 1.0 with UnLock(150) gives 1.5
		// immediately.
		setSpeed = beforeSpeed;
		if (speed > 0) {
			//speedよりsetSpeedが大きい場合
			if(speed > setSpeed) {
				setSpeed = speed;
			}
			
			nowSpeed = speed;
		}
        checkWindEffect();
	}


    /// <summary>
    /// ダッシュの風エフェクトを流すか調整する
    /// </summary>
    void checkWindEffect() {

        int speed = (int)(setSpeed * 100f);

        // After truncation, 121 or more turns the effect on and 120 or less turns it off.
        if (speed > 120)  
        {
            windEffect.SetActive(true);
        }
        else {
            windEffect.SetActive(false);
        }
    }

	//有効データ削除
	public void Clear(){
		navipos.Clear ();
		naviangle.Clear ();
		// Re-enables the navibox collider; BoneCount is not reset.
		IsPrecipice = true;
	}

	public int Count{
		get{
			return navipos.Count;
		}
	}
	
	public Transform Transform{
		get{
			return navibox.transform;
		}
	}

	public bool IsPrecipice{
		get{
			return navibox.GetComponent<Collider>().enabled;
		}
		set{
			navibox.GetComponent<Collider>().enabled = value;
		}
	}
	
	public Vector3 LastPosition{
		get{
			// Throws when no points are queued; both lists stay the same length, so LastAngle
			// behaves the same way.
			return navipos[Count-1];
		}
	}
	
	public Vector3 LastAngle{
		get{
			return naviangle[Count-1];
		}
	}

	public bool IsLock{
		get{
			return isLock;
		}
	}
}
