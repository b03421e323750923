/*
 * Loads one character model by an ID typed into an input field. Master data loads at Start, then a
 * button looks up the ID and starts an immediate asset load. Update instantiates the result under
 * this object once the handle is ready.
 */
using UnityEngine;
using Data;
using UnityEngine.UI;

public class NyankoModelLoadSampleScene : MonoBehaviour
{
	private enum Step
	{
		MasterWait,
		LoadWait,
		Idle,
	}


	/// <summary>
	/// Starts at MasterWait, the enum's first value, until the secondary master data reports ready.
	/// </summary>
	private Step step;
	private InputField inputField;
	private ResourceHandle<AssetBundleResource> bundleHandle;
	private ResourceHandle<AssetResource> assetHandle;
	
	private GameObject child;
	
	public NyankoModelLoadSampleScene ()
	{

	}
	
	void Start ()
	{
		inputField = GameObject.Find ("Canvas/InputField").GetComponent<InputField> ();
		MasterData.Instance.LoadPrimary ();
		MasterData.Instance.LoadSecondary (this, false);
	}

	void Update ()
	{
		switch (step) {
		case Step.MasterWait:
			if (MasterData.Instance.IsReadySecondary) {
				step = Step.Idle;
			}
			break;
		case Step.LoadWait:
			// The bundle is unloaded with false as soon as the asset is ready, before the model is
			// created from the asset handle.
			if (assetHandle != null && assetHandle.IsReady) {
				ReleaseAssetBundle ();
				CreateModel ();
				step = Step.Idle;
			}
			break;
		}
	}
	
	public void Load (NyankoDamaBaseData data)
	{
		string name = RunGameDefine.GetNyankoAssetName (data);
		string path = "GamePrefabs/CharaData/" + name;
		AssetLoadRequest request = new AssetLoadRequest(name);
		assetHandle = ResourceManager.Instance.Load (path, request, ResourceLoadMode.Immediate, out bundleHandle);
	}
	
	public void ReleaseAssetBundle ()
	{
		if (bundleHandle != null) {
			ResourceManager.Instance.UnloadAssetBundle (bundleHandle, false);
		}
	}
	
	public void ReleaseAsset ()
	{
		if (assetHandle != null) {
			ResourceManager.Instance.ReleaseAsset (assetHandle);
		}	
	}
	
	private void CreateModel ()
	{
		if (!assetHandle.IsReady) {
			return;
		}
		
		child = ResourceManager.Instance.Instantiate(assetHandle) as GameObject;
		child.transform.SetParent(transform);
		child.transform.rotation = new Quaternion(0.0f, 180.0f, 0.0f, 1.0f);
	}
	
	private void DestroyModel ()
	{
		if (child != null) {
			Destroy(child);
		}
	}
	
	public void OnClickLoadButton ()
	{
		if (step == Step.MasterWait) {
			Debug.Log ("Please wait. now loading master data.");
			return;
		}
		
		if (string.IsNullOrEmpty (inputField.text)) {
			Debug.LogError ("InputField is null or Empty.");
			return;
		}
		
		int id;
		// A failed parse leaves id at 0, and the lookup then runs for ID 0.
		int.TryParse (inputField.text, out id);
		
		var ndata = MasterData.Instance.GetNyankoDamaBaseData (id);
		if (ndata == null) {
			Debug.LogError ("ID:" + id + " is not found.");
			return;
		}
		
		// The previous model is destroyed and its asset released before the new load replaces
		// assetHandle.
		DestroyModel();
		ReleaseAsset ();
		Load (ndata);
		step = Step.LoadWait;
	}
}
