// Stand-in for NGUI (Tasharen Entertainment): NGUITools, NGUIMath and NGUIText helpers, doing the plain work without drawing.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>One entry per PlaySound call: the clip's name (or "(null)"), volume and pitch. Nothing is heard.</summary>
	public struct SoundCall
	{
		public string clip;
		public float volume;
		public float pitch;
	}

	public static readonly List<SoundCall> playedSounds = new List<SoundCall>();

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		SoundCall call;
		call.clip = clip != null ? clip.name : "(null)";
		call.volume = volume;
		call.pitch = pitch;
		playedSounds.Add(call);
		return null;
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>Makes a copy of the prefab under the parent, with local position, rotation and scale reset and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null) return null;
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new child widget drawn above every widget already under the object.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	static int CalculateNextDepth(GameObject go)
	{
		if (go == null) return 0;
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			if (w.depth > depth) depth = w.depth;
		return depth + 1;
	}

	public static BoxCollider AddWidgetCollider(GameObject go) { return AddWidgetCollider(go, false); }

	/// <summary>Adds (or reuses) a box collider covering the widgets of the object.</summary>
	static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
	{
		if (go == null) return null;
		Collider col = Existing<Collider>(go);
		BoxCollider box = col as BoxCollider;
		if (box == null)
		{
			if (col != null) Object.DestroyImmediate(col);
			box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
		}
		UpdateWidgetCollider(box, considerInactive);
		return box;
	}

	static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
	{
		if (box == null) return;
		GameObject go = box.gameObject;
		UIWidget w = Existing<UIWidget>(go);
		if (w != null)
		{
			Vector2 po = w.pivotOffset;
			box.center = new Vector3((0.5f - po.x) * w.width, (0.5f - po.y) * w.height, 0f);
			box.size = new Vector3(w.width, w.height, 0f);
		}
		else
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, considerInactive);
			box.center = b.center;
			box.size = new Vector3(b.extents.x * 2f, b.extents.y * 2f, 0f);
		}
	}

	static readonly Dictionary<int, Camera> mLayerCameras = new Dictionary<int, Camera>();

	/// <summary>The camera that draws the layer. Cameras are tried in this order: one this method handed out
	/// before, a UI camera on that layer, any camera on that layer, a camera whose culling mask was narrowed to
	/// include the layer. If the scene has none (there are no scene files), the scene's UI camera for that layer
	/// is looked up by its usual path, which gives the engine's placeholder.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = (layer >= 0 && layer < 32) ? 1 << layer : 0;
		Camera cam;
		if (mLayerCameras.TryGetValue(layer, out cam) && cam != null) return cam;

		for (int i = 0; i < UICamera.list.Count; i++)
		{
			UICamera uc = UICamera.list[i];
			if (uc == null) continue;
			Camera c = uc.cachedCamera;
			if (c != null && c.gameObject.layer == layer && (c.cullingMask & mask) != 0) return c;
		}
		Camera[] cams = Object.FindObjectsOfType<Camera>();
		if (cams != null)
		{
			foreach (Camera c in cams)
				if (c != null && c.gameObject.layer == layer && (c.cullingMask & mask) != 0) return c;
			foreach (Camera c in cams)
				if (c != null && c.cullingMask != -1 && (c.cullingMask & mask) != 0) return c;
		}

		string path;
		if (layer == LayerMask.NameToLayer("UI")) path = "UI Root/Camera";
		else if (layer == LayerMask.NameToLayer("Popup")) path = "UI Root(Popup)/Camera";
		else
		{
			string layerName = LayerMask.LayerToName(layer);
			path = "Camera(" + (string.IsNullOrEmpty(layerName) ? "layer " + layer : layerName) + ")";
		}
		GameObject go = GameObject.Find(path);
		if (go == null) return null;
		cam = go.GetComponent<Camera>();
		if (cam == null) cam = go.AddComponent<Camera>();
		cam.cullingMask = mask;
		if (layer >= 0 && layer < 32) go.layer = layer;
		if (go.GetComponent<UICamera>() == null) go.AddComponent<UICamera>();
		mLayerCameras[layer] = cam;
		return cam;
	}

	/// <summary>A component the object already has (no placeholder component is added, unlike GetComponent
	/// on the engine's placeholder objects): NGUI's own lookups look for what is there.</summary>
	internal static T Existing<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	internal static T Existing<T>(Component c) where T : Component
	{
		return c != null ? Existing<T>(c.gameObject) : null;
	}

	/// <summary>The T on the object or the nearest object above it. If there is none and the object hangs under a
	/// blank placeholder (prefab content no file holds), the parent is asked with GetComponent, which on a
	/// placeholder adds the T it stands for (on other objects it finds nothing).</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T found = FindInParents<T>(go.transform);
		if (found != null) return found;
		Transform parent = go.transform.parent;
		return parent != null ? parent.GetComponent<T>() : null;
	}

	internal static T FindInParents<T>(Transform trans) where T : Component
	{
		while (trans != null)
		{
			T comp = Existing<T>(trans);
			if (comp != null) return comp;
			trans = trans.parent;
		}
		return null;
	}

	internal static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

}

public static class NGUIMath
{
	/// <summary>The fraction of the distance to cover this frame for a spring of the given strength.</summary>
	static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		deltaTime = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
		return cumulative;
	}

	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	/// <summary>The offset that moves the rectangle (minRect, maxRect) inside the area (minArea, maxArea).</summary>
	internal static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	/// <summary>Where t sits in the local space of <paramref name="space"/> (translation and scale followed, not rotation).</summary>
	internal static Vector3 PositionIn(Transform t, Transform space)
	{
		if (t == null) return Vector3.zero;
		if (t == space) return Vector3.zero;
		List<Transform> chain = new List<Transform>();
		Transform cur = t;
		while (cur != null && cur != space) { chain.Add(cur); cur = cur.parent; }
		if (cur != space) return space != null ? t.position - space.position : t.position;
		Vector3 origin = Vector3.zero;
		Vector3 scale = Vector3.one;
		for (int i = chain.Count - 1; i >= 0; i--)
		{
			Vector3 lp = chain[i].localPosition;
			origin += new Vector3(lp.x * scale.x, lp.y * scale.y, lp.z * scale.z);
			Vector3 ls = chain[i].localScale;
			scale = new Vector3(scale.x * ls.x, scale.y * ls.y, scale.z * ls.z);
		}
		return origin;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	/// <summary>The box around every widget under <paramref name="content"/>, in the local space of
	/// <paramref name="relativeTo"/> (translation and scale are followed; rotation is not).</summary>
	static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);

		// Where content sits in relativeTo's space.
		Vector3 origin = Vector3.zero;
		Vector3 scale = Vector3.one;
		if (content != relativeTo)
		{
			List<Transform> chain = new List<Transform>();
			Transform t = content;
			while (t != null && t != relativeTo) { chain.Add(t); t = t.parent; }
			if (t == relativeTo)
			{
				for (int i = chain.Count - 1; i >= 0; i--)
				{
					Vector3 lp = chain[i].localPosition;
					origin += new Vector3(lp.x * scale.x, lp.y * scale.y, lp.z * scale.z);
					Vector3 ls = chain[i].localScale;
					scale = new Vector3(scale.x * ls.x, scale.y * ls.y, scale.z * ls.z);
				}
			}
			else
			{
				origin = content.position - relativeTo.position;
			}
		}

		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		Collect(content, origin, scale, considerInactive, true, ref found, ref min, ref max);
		if (!found) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 center = (min + max) * 0.5f;
		return new Bounds(center, max - min);
	}

	static void Collect(Transform t, Vector3 origin, Vector3 scale, bool considerInactive, bool isRoot,
		ref bool found, ref Vector3 min, ref Vector3 max)
	{
		if (!considerInactive && !t.gameObject.activeSelf) return;

		UIWidget w = NGUITools.Existing<UIWidget>(t);
		if (w != null && (considerInactive || w.enabled))
		{
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = origin + new Vector3(c.x * scale.x, c.y * scale.y, c.z * scale.z);
				if (!found)
				{
					min = p;
					max = p;
					found = true;
				}
				else
				{
					if (p.x < min.x) min.x = p.x;
					if (p.y < min.y) min.y = p.y;
					if (p.z < min.z) min.z = p.z;
					if (p.x > max.x) max.x = p.x;
					if (p.y > max.y) max.y = p.y;
					if (p.z > max.z) max.z = p.z;
				}
			}
		}

		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			Vector3 lp = child.localPosition;
			Vector3 ls = child.localScale;
			Vector3 co = origin + new Vector3(lp.x * scale.x, lp.y * scale.y, lp.z * scale.z);
			Vector3 cs = new Vector3(scale.x * ls.x, scale.y * ls.y, scale.z * ls.z);
			Collect(child, co, cs, considerInactive, false, ref found, ref min, ref max);
		}
	}
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
