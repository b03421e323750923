/*
 * Blinks an NGUI widget between color_A and color_B. Every speed seconds, Update starts two iTween
 * value tweens, 0 to 100 and then back after half the period, and colorBlend mixes the two colors
 * by that value.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class BlinkNGUI : MonoBehaviour {

    public float speed;
    public Color color_A = Color.white;
	public Color color_B = Color.white;
    
    private Color color = Color.white;


	
	private float speed_half;
	private float count;
	private const float VALUE_MAX = 100.0f;
	private UIWidget mWidget;

	void Awake(){
		mWidget = GetComponent <UIWidget>();
		speed_half = speed / 2.0f;
	}
	
	void Update()
	{
			count -= Time.deltaTime;
			if(count <= 0)
			{
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", VALUE_MAX, "time",speed_half, "onupdate", "colorBlend"));
				iTween.ValueTo(gameObject, iTween.Hash("from", VALUE_MAX, "to", 0, "time", speed_half, "delay", speed_half, "onupdate", "colorBlend"));
				count = speed;
			}
	}
	void colorBlend(float value)
	{
		// A linear mix: a value of 25 gives 75% color_A and 25% color_B.
		color = (color_A * (VALUE_MAX - value) + color_B * value)/VALUE_MAX ;
		mWidget.color = color;
	}
	 
}
