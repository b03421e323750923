/*
 * Bundles the NGUI button, scale, sound and collider components that a clickable widget needs, and
 * lets callers attach click handlers to the button's onClick list through AddCallback.
 */
using UnityEngine;

[RequireComponent(typeof(UIButtonScale))]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIPlaySound))]
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class CustomButton : MonoBehaviour
{
	public BoxCollider boxCollider;
	public UIButton button;
	public UIButtonScale buttonScale;
	public UIPlaySound playSound;
	public bool m_autoResize;

	public void AddCallback( EventDelegate.Callback callback )
	{
		EventDelegate.Add( button.onClick, callback );
	}
}
