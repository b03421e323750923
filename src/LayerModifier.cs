/*
 * Moves every Renderer under a component, inactive ones included, onto the sorting layer named
 * after the enum value.
 */
using System;
using UnityEngine;

public static class LayerModifier
{
	public static void Modify(MonoBehaviour behavior, NKBDefine.SortingLayer layer = NKBDefine.SortingLayer.Effect)
	{
		Renderer[] renderers = behavior.GetComponentsInChildren<Renderer>(true);
		string layerName = layer.ToString();
		Array.ForEach(renderers, r => r.sortingLayerName = layerName);
	}
}
