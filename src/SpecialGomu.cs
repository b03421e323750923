/*
 * Makes a sprite's yellow tint pulse in alpha, holding it at 0.6 for the first second and then
 * looping a rise and fall between 0 and 0.3 over two seconds.
 */
using UnityEngine;

public class SpecialGomu : MonoBehaviour {

	private Uni2DSprite sprite;
	private float alpha;
	private bool isFirst;

	void Awake()
	{
		sprite = GetComponent<Uni2DSprite>(); 
		sprite.VertexColor = new Color(1f, 0.95f, 0f, 0.6f);

		isFirst = true;
	}

	void Update () {
		alpha += Time.deltaTime;

		if (isFirst)
		{
			if (alpha < 1.0f)
			{
				return;
			}

			isFirst = false;
		}

		// Wraps the timer into 0..2; alpha peaks at 1 second, e.g. 1.5 gives (2 − 1.5) × 0.3 =
		// 0.15.
		if (alpha > 2f)
			alpha -= 2f;

		if( alpha < 1f){
			sprite.VertexColor = new Color (
				1f, 0.95f, 0f,
				alpha * 0.3f
			);
		} else {
			sprite.VertexColor = new Color (
				1f, 0.95f, 0f,
				(2f - alpha ) * 0.3f
			);
		}
	}
}
