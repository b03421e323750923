/*
 * Applies a fixed title style to the attached NGUI label every time the component is enabled, in
 * the editor too: position, font size, outline, centring and a 324 by 36 box. Any of these values
 * set on the label in the inspector are overwritten on each enable.
 */
using UnityEngine;

/// <summary>
/// タイトルラベル用のランタイム設定処理
/// </summary>
[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class TitleLabelSetting : MonoBehaviour {
	
	public void SetupParam()
	{
		//ラベルの取得
		UILabel label = GetComponent< UILabel >();

		if( label != null )
		{
			// The local position is reset as well, so moving the object in the scene is undone on
			// re-enable.
			this.transform.localPosition = new Vector3( 0, -3, 0);
			label.fontSize = 30;
			label.fontStyle = FontStyle.Normal;
			label.spacingX = -1;
			label.spacingY = 0;
			label.effectStyle = UILabel.Effect.Outline;
			label.effectColor = new Color32( 170, 170, 130, 255 );
			label.effectDistance = new Vector2( 2, 2 );
			label.pivot = UIWidget.Pivot.Center;
			label.alignment = NGUIText.Alignment.Center;
			label.applyGradient = false;
			label.overflowMethod = UILabel.Overflow.ShrinkContent; //幅に合わせる
			label.width = 324;
			label.height = 36;
		}
	}

	public void OnEnable()
	{
		//ランタイム処理でパラメータをセット
		SetupParam ();
	}
}
