/*
 * Applies a sorting layer named by an enum value to every child renderer, and optionally a fixed
 * depth to every child UIPanel, once at Start.
 */
using UnityEngine;

/// <summary>
/// RendererのsortingLayerに設定可能値しか入力できないので、こっそり調整してやるかの。
/// </summary>
public class SortingLayerSetter : MonoBehaviour
{
	public TELDATIXDefine.SortingLayer SortingLayer;

	public int UIPanelDepth = 900;


	void Start()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);

		foreach (Renderer renderer in renderers)
		{
			// The enum member's name is used as the layer name, so the names must match the
			// project's layers.
			renderer.sortingLayerName = SortingLayer.ToString();
		}

		// A negative depth leaves the panels untouched.
		if (UIPanelDepth >= 0)
		{
			UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);

			foreach (UIPanel panel in panels)
			{
				panel.depth = UIPanelDepth;
			}
		}

		// Removes only this component after the single pass.
		Destroy(this);
	}
}
