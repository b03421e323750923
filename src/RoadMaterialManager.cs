/*
 * Drives the run's sky, weather particles and road tint. LateAwake replaces each road material
 * with a copy, so runtime changes stay off the asset. init then finds the sky cylinder and cloud
 * material, applies the stored weather without randomness and sets the starting sky. Every frame,
 * Update writes roadColor into the current weather's road material and the fog, thins snow with
 * distance and toggles particle emission. SetSky and SetWeather start coroutines that rotate the
 * sky and fade road and cloud colours over several seconds.
 */
using UnityEngine;
using System.Collections;
using Data;

public class RoadMaterialManager : SingletonMonoBehaviour <RoadMaterialManager>
{
	//マテリアル位置
	public enum WEATHER_TYPE
	{
		NONE,
		LEAF,
		YELLOW_LEAF,
		RED_LEAF,
		RAIN,
		SNOW,
		FEVER,
		Length,
	}


	//空の位置
	public enum SKY_TYPE
	{
		Daytime,
		Evening,
		Night,
		Morning,
		Lenght,
	}

	const float skyChangeTime = 6;		//1つの空にかかる時間
	const float fineChangeTime =8;
	const float skyChangeAngle = 45;	//一つの空で何度回転するか

	RunGame rungame;
	Material cloudMat;
	
	/// <summary>
	/// Indexed by WEATHER_TYPE, so the array needs one material for each value before Length.
	/// </summary>
	public Material[] RoadMaterial = new Material[(int)WEATHER_TYPE.Length];
	WEATHER_TYPE weatherFlag;
	GameObject Weather;
	Transform skyObject;
	int skyNo;
	bool isEmission;

	readonly Color[] skyColor = new Color[]
	{
		new Color32(255,255,255,255),	//day
		new Color32(255,172,47,255),	//evening
		new Color32(77,172,255,255),	//night
		new Color32(223,208,125,255),	//morning
	};
	Color roadColor = Color.white;

	readonly Color FineCloudColor = new Color32 (255, 255, 255, 0);
	readonly Color RainCloudColor = new Color32 (80, 80, 80, 255);
	readonly Color SnowCloudColor = new Color32 (255, 255, 255, 210);

	//--------------------------------
	/// プロパティ
	public WEATHER_TYPE WeatherFlag { get { return weatherFlag; } }
	public Color RoadColor { get { return Color.Lerp(roadColor,cloudMat.color,0.7f); } }
	//--------------------------------
	
	protected override void LateAwake() {
		// On a size mismatch, init is skipped, so rungame, skyObject and cloudMat remain
		// unassigned.
		if (RoadMaterial.Length != (int)WEATHER_TYPE.Length) {
			Debug.Log ("Setting the number of material is missing!");
			return;
		} 
		for (int i = 0; i < RoadMaterial.Length; i++) {
			RoadMaterial [i] = new Material (RoadMaterial [i]);
		}
		init();
	}
	
	void init() {

		rungame = Controller.getInstance ().rungame;
		skyObject = GameObject.Find ("SkyCylinder").transform;
		GameObject cloud = GameObject.Find ("Cloud");
		cloudMat = cloud.GetComponent<MeshRenderer> ().material;
		weatherFlag = Controller.getInstance().GameData.RunGame.Weather;
		SetWeather(weatherFlag,false);

		//スカイオブジェクトの回転初期化
		skyNo = 0;
		if ( rungame.Data.IsBossRun ){
			skyNo = (int)SKY_TYPE.Night;
		}
		// Sky index n sits at (n-1)*45 degrees: day -45, evening 0, night 45 and morning 90.
		float rotateAngle = (skyNo-1) * skyChangeAngle;
		skyObject.localRotation = Quaternion.Euler ( 0 ,rotateAngle, 0 );
		setRoadColor(skyColor[skyNo]);
		isEmission = true;
	}

	void OnDestroy() {
		for (int i = 0; i < RoadMaterial.Length; i++) {
			RoadMaterial [i] = null;
		}
		cloudMat = null;
	}

	void Update() {

		//冬は地形が動く
		if( weatherFlag == WEATHER_TYPE.SNOW ) {
			// Snow strength starts at 3.4 and falls by 1 every 1000 meters, stopping at -0.4,
			// which is reached at 3800 meters.
			float snowPower = 3.4f - rungame.Meter/1000f;
			if ( snowPower < -0.4f ) snowPower = -0.4f;
			RoadMaterial[(int)weatherFlag].SetFloat ("_SnowPower", snowPower);
		}


		if(weatherFlag != WEATHER_TYPE.FEVER){
			RoadMaterial[(int)weatherFlag].SetColor ("_Color", roadColor);
			// Fog uses half the road colour.
			RenderSettings.fogColor = roadColor/2;
		}

		// While the player's IsDirect flag is set, leaf and snow particles pause, and rain and
		// fever particles keep emitting; once it clears, emission resumes.
		if (rungame.Player.IsDirect) {
			switch (weatherFlag) {
			case WEATHER_TYPE.LEAF:
			case WEATHER_TYPE.YELLOW_LEAF:
			case WEATHER_TYPE.RED_LEAF:
			case WEATHER_TYPE.SNOW:
				setEmission (false);
				break;
			}
		} else {
			setEmission (true);
		}
	}

	void setEmission(bool emission) {
		// Only a change in the flag is forwarded to the particle system.
		if (isEmission != emission) {
			isEmission = emission;
			if (Weather != null) Weather.GetComponent<ParticleSystem> ().enableEmission = emission;
		}
	}
	
	public void SetSky(AreaData.Type type) {
		int newNo = 0;
		// Normal maps to day, EnemyLine to evening, Boss to night and Fever to morning; any other
		// type uses day.
		switch (type) {
		case AreaData.Type.Normal:
			newNo = 0;
			break;
		case AreaData.Type.EnemyLine:
			newNo = 1;
			break;
		case AreaData.Type.Boss:
			newNo = 2;
			break;
		case AreaData.Type.Fever:
			newNo = 3;
			break;
		}
		StartCoroutine ("changeSky",newNo);
	}

	IEnumerator changeSky(int no) {
		if (no == skyNo) yield return null;
		// An earlier target gets 4 added, so the sky turns forward. Example: from night (2) to day
		// (0), no becomes 4, giving two steps, 12 seconds and a turn from 45 to 135 degrees.
		if (no < skyNo) no += (int)SKY_TYPE.Lenght;
		
		float timer = skyChangeTime*(no-skyNo);

		float nowAngle = (skyNo-1) * skyChangeAngle;
		float rotateAngle = (no-1) * skyChangeAngle;

		Quaternion rotationStart = Quaternion.Euler ( 0 , nowAngle, 0 );
		Quaternion rotationEnd = Quaternion.Euler ( 0 , rotateAngle, 0 );
		Color colorStart = skyColor[skyNo];
		Color colorEnd = skyColor[no%skyColor.Length];

		// skyNo is stored wrapped to 0–3 before the animation runs, so it already names the target
		// sky.
		skyNo = no%(int)SKY_TYPE.Lenght;

		float maxTime = timer;
		while (timer > 0) {
			// per rises from 0 toward 1 in 0.03-second steps, and the final lines snap to the
			// exact end state.
			float per = 1-timer/maxTime;
			skyObject.rotation = Quaternion.Lerp(rotationStart,rotationEnd,per);
			setRoadColor( Color32.Lerp (colorStart,colorEnd,per) );
			yield return new WaitForSeconds (0.03f);
			timer -= 0.03f;
		}
		skyObject.localRotation = rotationEnd;
		setRoadColor(colorEnd);
	}

	void setRoadColor(Color color) {
		roadColor = color;
	}
	
	public void SetWeather(WEATHER_TYPE type , bool isRandom = true) {

		// isFirst is read before weatherFlag changes, so it means no weather was active before
		// this call.
		bool isFirst = weatherFlag == WEATHER_TYPE.NONE;
		// Rain is kept only if it is already raining; otherwise the request becomes clear weather.
		if (type == WEATHER_TYPE.RAIN && weatherFlag !=  WEATHER_TYPE.RAIN ) {
			type = WEATHER_TYPE.NONE;
		}
			
		if (type != WEATHER_TYPE.FEVER) {
			// With isRandom, any non-fever request has a 50% chance (Random.Range over 0–99 below
			// 50) of becoming clear; init passes false.
			if (isRandom && Random.Range (0, 100) < 50)
				type = WEATHER_TYPE.NONE;
		}
		
		weatherFlag = type;
		var weatherRoot = GameObject.Find ("Weather").transform;
		// The previous particle object is deactivated, not destroyed, and the new one is picked
		// from the children of the object named Weather.
		if (Weather != null) {
			Weather.SetActive(false);
			Weather = null;
		}
		switch (weatherFlag) {
		case WEATHER_TYPE.NONE:
			StartCoroutine(changeFine(FineCloudColor));
			break;
		case WEATHER_TYPE.LEAF:
			Weather = weatherRoot.FindChild("3D_Leaf").gameObject;
			StartCoroutine(changeFine(FineCloudColor));
			break;
		case WEATHER_TYPE.YELLOW_LEAF:
			Weather = weatherRoot.FindChild("3D_YellowLeaf").gameObject;
			StartCoroutine(changeFine(FineCloudColor));
			break;
		case WEATHER_TYPE.RED_LEAF:
			Weather = weatherRoot.FindChild("3D_RedLeaf").gameObject;
			StartCoroutine(changeFine(FineCloudColor));
			break;
		case WEATHER_TYPE.RAIN:
			Weather = weatherRoot.FindChild("3D_Rain").gameObject;
			// Coming from clear weather, the clouds fade over 8 seconds; otherwise the rain or
			// snow cloud colour is set at once.
			if ( isFirst ){
				StartCoroutine(changeFine(RainCloudColor));
			}else{
				cloudMat.SetColor("_Color",RainCloudColor);
			}
			break;
		case WEATHER_TYPE.SNOW:
			Weather = weatherRoot.FindChild("3D_Snow").gameObject;
			if ( isFirst ){
				StartCoroutine(changeFine(SnowCloudColor));
			}else{
				cloudMat.SetColor("_Color",SnowCloudColor);
			}
			break;
		case WEATHER_TYPE.FEVER:
			Weather = weatherRoot.FindChild("3D_Fever").gameObject;
			StartCoroutine(changeFine(FineCloudColor));
			break;
		}
		
		if (Weather != null) {
			setEmission(true);
			Weather.SetActive(true);
		}
	}

	IEnumerator changeFine(Color colorEnd) {
		// Fades the cloud colour from its current value to colorEnd over fineChangeTime seconds,
		// then sets colorEnd exactly.
		float timer = fineChangeTime;
		Color colorStart = cloudMat.GetColor("_Color");
		
		while (timer > 0) {
			float per = 1-timer/fineChangeTime;
			cloudMat.SetColor("_Color", Color.Lerp(colorStart,colorEnd,per));
			yield return new WaitForSeconds (0.03f);
			timer -= 0.03f;
		}
		cloudMat.SetColor("_Color", colorEnd);
	}

}
