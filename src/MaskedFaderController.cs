using UnityEngine;
using System.Collections;

/// <summary>
/// 部分的フェードのフェーダーコントローラー
/// </summary>
public class MaskedFaderController : MonoBehaviour
{	
	private UIPanel   panel;
	private UITexture fadeTexture;
	private UITexture maskTexture;
	private IEnumerator fadeCoroutine;
	private Vector2 maskPosition = Vector2.zero;

	/// <summary>
	/// 描画するDepth
	/// </summary>
	public int Depth
	{
		// Awake must have run first; these properties use the components it looks up.
		get{ return panel.depth; }
		set{ panel.depth = value; }
	}

	/// <summary>
	/// フェードテクスチャの有効無効
	/// </summary>
	/// <value><c>true</c> if fader enable; otherwise, <c>false</c>.</value>
	public bool FaderEnable
	{
		get{ return fadeTexture.enabled; }
		set{ fadeTexture.enabled = value; }
	}

	/// <summary>
	/// フェード中判定
	/// </summary>
	/// <value><c>true</c> if this instance is fading; otherwise, <c>false</c>.</value>
	public bool IsFading
	{
		// The coroutine field is the fading state; it is cleared on completion and by Dispose.
		get{ return fadeCoroutine != null; }
	}

	/// <summary>
	/// フェードが終わっている判定
	/// </summary>
	/// <value><c>true</c> if this instance is fade end; otherwise, <c>false</c>.</value>
	public bool IsFadeEnd
	{
		get{ return !this.IsFading; }
	}

	/// <summary>
	/// マスクテクスチャの有効無効
	/// </summary>
	/// <value><c>true</c> if mask enable; otherwise, <c>false</c>.</value>
	public bool MaskEnable
	{
		get{ return maskTexture.enabled; }
		set{ maskTexture.enabled = value; }
	}

	/// <summary>
	/// マスクテクスチャの横幅
	/// </summary>
	/// <value>The width of the mask.</value>
	public int MaskWidth
	{
		get{ return maskTexture.width; }
		set{ maskTexture.width = value; }
	}

	/// <summary>
	/// マスクテクスチャの縦幅
	/// </summary>
	/// <value>The height of the mask.</value>
	public int MaskHeight
	{
		get{ return maskTexture.height; }
		set{ maskTexture.height = value; }
	}

	/// <summary>
	/// マスクテクスチャの座標
	/// </summary>
	/// <value>The mask position.</value>
	public Vector2 MaskPosition
	{
		get{ return maskPosition; }
		set
		{
			maskPosition = value;
			Vector3 maskLocalPosition = new Vector3(maskPosition.x, maskPosition.y, maskTexture.transform.localPosition.z);
			maskTexture.transform.localPosition = maskLocalPosition;
		}
	}

	/// <summary>
	/// 当クラスの初期処理
	/// </summary>
	private void Awake()
	{
		this.panel = GetComponent<UIPanel>();
		// A missing "Fade" or "Mask" child throws here.
		this.fadeTexture = transform.FindChild("Fade").GetComponent<UITexture>();
		this.maskTexture = transform.FindChild("Mask").GetComponent<UITexture>();

		this.FaderEnable = false;
		this.MaskEnable = false;
	}

	/// <summary>
	/// フェードの開始
	/// </summary>
	/// <param name="start">開始カラー</param>
	/// <param name="end">終了カラー</param>
	/// <param name="time">フェード時間(この秒数になるとフェード終了)</param>
	/// <param name="enable">フェードテクスチャを有効化するか true:有効化する false:変更しない(デフォルトtrue)</param>
	public void Fade(Color start, Color end, float time, bool enable = true)
	{
		// Any running fade is stopped first so two coroutines never write the texture color.
		this.Dispose();
		// With enable false the texture keeps its current visibility, so a hidden fader stays
		// hidden while its color changes.
		if( enable == true )
		{
			this.FaderEnable = true;
		}
		this.fadeCoroutine = this.fade(start, end, time);
		StartCoroutine(this.fadeCoroutine);
	}

	/// <summary>
	/// フェードのコルーチンを停止する。
	/// </summary>
	public void Dispose()
	{
		if( this.fadeCoroutine != null )
		{
			StopCoroutine(this.fadeCoroutine);
		}
		this.fadeCoroutine = null;
	}

	/// <summary>
	/// 黒フェード機能
	/// </summary>
	/// <param name="fadeIn">フェードインするかどうか</param>
	/// <param name="time">かかる時間</param>
	/// <param name="enable">フェードテクスチャを有効化するか</param>
	public void BlackFade(bool fadeIn, float time, bool enable = true)
	{
		Color startColor = Color.black;
		startColor.a = 1.0f;
		Color endColor = Color.black;
		endColor.a = 0.0f;

		if (!fadeIn) {
			// Fading out runs from clear to opaque black.
			SystemUtils.Swap(ref startColor, ref endColor);
		}

		this.Fade(startColor, endColor, time, enable);
	}

	/// <summary>
	/// 白フェード機能
	/// </summary>
	/// <param name="fadeIn">フェードインするかどうか</param>
	/// <param name="time">かかる時間</param>
	/// <param name="enable">フェードテクスチャを有効化するか</param>
	public void WhiteFade(bool fadeIn, float time, bool enable = true)
	{
		Color startColor = Color.white;
		startColor.a = 1.0f;
		Color endColor = Color.white;
		endColor.a = 0.0f;

		if (!fadeIn) {
			SystemUtils.Swap(ref startColor, ref endColor);
		}

		this.Fade(startColor, endColor, time, enable);
	}

	/// <summary>
	/// 半透明フェード機能
	/// </summary>
	/// <param name="time">かかる時間</param>
	/// <param name="enable">フェードテクスチャを有効化するか</param>
	public void HalfToneFade(float time, bool enable = true)
	{
		Color startColor = Color.black;
		startColor.a = 0.0f;
		Color endColor = Color.black;
		// Half tone ends at 50 percent black and has no reverse direction.
		endColor.a = 0.5f;

		this.Fade(startColor, endColor, time, enable);
	}

	/// <summary>
	/// フェードのコルーチン
	/// </summary>
	/// <param name="start">開始色.</param>
	/// <param name="end">終了色.</param>
	/// <param name="time">フェード時間.</param>
	private IEnumerator fade(Color start, Color end, float time)
	{
		// Real time is used so the fade still advances when Time.timeScale is zero.
		float startTime = Time.realtimeSinceStartup;
		while (true)
		{
			float passTime = Time.realtimeSinceStartup - startTime;
			float ratio = 1.0f;
			// A time of zero or less ends the fade on the first step with the end color.
			if( time > 0.0f )
			{
				ratio = Mathf.Clamp(passTime / time, 0.0f, 1.0f);
			}

			if( ratio < 1.0f )
			{
				// Linear blend; e.g. halfway through a black fade-in alpha is 0.5.
				Color current = start * (1.0f - ratio) + end * ratio;
				this.fadeTexture.color = current;
				yield return null;
			}
			else
			{
				// The last step sets the exact end color so rounding never leaves a partial fade.
				this.fadeTexture.color = end;
				break;
			}
		}

		this.fadeCoroutine = null;
	}
}
