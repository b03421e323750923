/*
 * Spawns through marks under this object, placed on screen where a world point appears.
 */
using UnityEngine;

public class ThroughMarkManager : MonoBehaviour {

	private Camera uiCamera;

	void Start () {
		uiCamera = GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
	}

	void Update () {
	}

	public void Generate(Vector3 srcPosition)
	{
		var obj = SingletonMonoBehaviour<ResourceManager>.Instance.Instantiate("ThroughMark") as GameObject;
		obj.transform.parent = this.transform;

		// Converts the point to screen space with the game camera, then back into world space with
		// the UI camera.
		var position = Controller.getInstance().rungame.CameraLeaf.WorldToScreenPoint(srcPosition);
		position = uiCamera.ScreenToWorldPoint(position);
		// Keeps this object's height and puts the mark at z 1, so only the horizontal placement
		// follows the source point.
		position.y = this.transform.position.y;
		position.z = 1f;

		obj.transform.position = position;
	}
}
