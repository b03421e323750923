/*
 * Sizes and colors an HP bar. Initialize scales the bar height in proportion to the maximum HP,
 * between minValue and maxValue. SetHealthRatio moves the slider and the design fill, then sorts
 * the ratio into one of four steps. When the step changes, it swaps the sprite, color and
 * animation and pulses the icon. The current step is returned.
 */
using UnityEngine;

/// <summary>
/// HPゲージ
/// </summary>
public class HealthGaugeController : MonoBehaviour {

	/// <summary>表示幅</summary>
	private const float Height = 150;

	public int minValue = 80;
	public float minScale = 1;
	
	public int maxValue = 240;
	public float maxScale = 3;

	//=========================================
	// 内部
	//=========================================
	private UISlider hpSlider;
	private UISprite foreBody;
	private UISprite backBody;
	private UISprite design;
	private Transform icon;
	private UISprite cover;
	
	private float bodyScale;
    // 0:Normal / 1:Yellow / 2:Alert / 3:None
    private int step;
    private float iconTimer;
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake () {

		Transform hp = transform.FindChild("Foreground");
		hpSlider = hp.GetComponent<UISlider>();
		foreBody = hp.FindChild("body").GetComponent<UISprite>();
		design = hp.FindChild("design").GetComponent<UISprite>();
		icon = hp.FindChild("icon");
		cover = hp.FindChild("cover").GetComponent<UISprite>();

		Transform back = transform.FindChild("Background");
		backBody = back.FindChild("body").GetComponent<UISprite>();

        Initialize(maxValue);
	}

	public void Initialize(int max)
	{
		// The maximum HP is mapped linearly onto the scale range and clamped. With the defaults,
		// 160 gives factor 0.5, scale 2 and a height of 300. Both 40 and 80 give scale 1 (150),
		// and 300 gives scale 3 (450).
		float factor = (float)(max - minValue) / (maxValue - minValue);
		bodyScale = factor * (maxScale - minScale) + minScale;
		bodyScale = Mathf.Clamp(bodyScale, minScale, maxScale);

		foreBody.height = (int)(Height * bodyScale);
		backBody.height = (int)(Height * bodyScale);

		SetHealthRatio(1);

	}
	
	/// <summary>
	/// ★UIに状態を反映させる
	/// </summary>
	/// <param name="ratio">現在の残量</param>
	public int SetHealthRatio(float ratio) {

		// 0.01%以内の場合は0まで減らす
		float min = ratio <= 0 ? 0 : 0.01f;
		// Any positive ratio is raised to at least 0.01 so the bar stays visible until HP is
		// exactly zero. For example, 0.004 shows as 0.01.
		ratio = Mathf.Clamp(ratio, min, 1);

		hpSlider.value = ratio;
		// The design fill is the bar's drawn height divided by 150. At scale 2 and ratio 0.25, 300
		// * 0.25 / 150 gives 0.5.
		float height = foreBody.height * ratio;

		if(bodyScale < Height)
        {
			design.fillAmount = height / Height;
		}
        else
        {
			design.fillAmount = 1;
		}
		
		int newStep;
		if(ratio > 0){
			// A ratio above 0.45 is step 0, above 0.25 is step 1, and anything else above zero is
			// step 2. Zero is step 3, which hides the cover.
			if( ratio > 0.45f ){
				newStep = 0;
			}else if( ratio > 0.25f){
				newStep = 1;
			}else{
				newStep = 2;
			}
			cover.enabled = true;
		
		}else{
            newStep = 3;
			cover.enabled = false;
		}

        // A change is applied only if at least 0.1 seconds have passed since the last one.
        // Otherwise the old step is kept and returned, and a later call applies the change. Since
        // step starts at 0, the full-HP call from Awake leaves the visuals unchanged.
        if (step != newStep && Time.time - iconTimer > 0.1f) {
			switch(newStep)
            {
			case 0:
				foreBody.spriteName = "game_hp_bar";
				design.color = new Color32(243,88,130,255);
				GetComponent<Animation>().Play("HealthReset");
				break;
				
			case 1:
				foreBody.spriteName = "game_hp_bar2";
				design.color = new Color32(251,90,58,255);
				GetComponent<Animation>().Play("HealthYellow");
				break;
				
			case 2:
				foreBody.spriteName = "game_hp_bar3";
				design.color = new Color32(132,15,18,255);
                GetComponent<Animation>().Play("HealthAlert");
				break;
				
			case 3:
				GetComponent<Animation>().Play("HealthReset");
				break;
			}
			
			icon.gameObject.transform.localScale = Vector3.one*2;
			TweenScale.Begin(icon.gameObject,0.2f,Vector3.one);
            step = newStep;
            iconTimer = Time.time;
		}
        return step;
	}
}
