/*
 * Keeps a list of popup prefab entries, each with a type name, a path, a file name and a load
 * type. GetPopup finds the entry whose type matches, loads its prefab from Resources or an asset
 * bundle, and places a new copy under the popup UI camera. Start sets every entry registered so
 * far to Resource loading. Bundle loads go through ResourceManager in immediate mode, and their
 * temporary handles are released as soon as the prefab is taken.
 */
using UnityEngine;

using System.Collections.Generic;

public class PopupServer : MonoBehaviour
{
	#region member variables

	ResourceHandle<AssetBundleResource> tempBundle;
	Dictionary<string, ResourceHandle<AssetResource>> tempAssets;
	/// <summary>
	/// Entries are matched in list order, and the entry's index is the key into m_prefList.
	/// </summary>
	public List<Element> elemList = new List<Element>();
	private Dictionary<int, Object> m_prefList = new Dictionary<int, Object>();
	#endregion

	[System.Serializable]
	public class Element
	{
		public enum LoadType
		{
			Resource,
			AssetBundle,
		}
		public LoadType type;
		public string typeName;
		public string prefPath;
		public string fileName;
	}


	#region accessors

	/// <summary>
	/// Get the count of registered popups.
	/// </summary>
	public int popupCount
	{
		get { return elemList.Count; }
	}

	#endregion



	/// <summary>
	/// An entry added before this Start runs is also switched to Resource loading here.
	/// </summary>
	void Start()
	{
		if( popupCount <= 0 )
			Debug.LogWarning("Popup list does not exist.");
		foreach( var elem in elemList )
		{
			elem.type	= Element.LoadType.Resource;
		}
	}

	void Destroy()
	{
		releaseTempResource();
	}

	public T GetPopup<T>() where T : PopupBase
	{
		for( int i = 0; i < popupCount; i++ ) {
			Element elem	= elemList[i];
			// System.Type.GetType must resolve typeName; a name it cannot resolve gives null and
			// matches no popup type. The first matching entry wins, and null is returned when none
			// match.
			if( System.Type.GetType( elem.typeName ) == typeof(T) ) {
				T ret	= null;
				Object pref	= null;
				if( (m_prefList.ContainsKey( i ) == false) || (pref == null) ){
					if( m_prefList.ContainsKey( i ) == false ){
						m_prefList.Add( i, loadPopupPrefab( elem ) );
					} else {
						m_prefList[i]	= loadPopupPrefab( elem );
					}
				}
				// Every call creates a new instance, which the caller then owns; PopupStack
				// destroys it once it is hidden.
				GameObject obj	= CreateInstance( m_prefList[i] as GameObject );
				ret	= obj.GetComponent<T>();
				ret.ForceStart();

				return ret;
			}
		}
		return null;
	}
	
	/// <summary>
	/// "/" is appended to the path, so "ui/popup" is stored as "ui/popup/". The type argument
	/// overwrites the AssetBundle value set just before.
	/// </summary>
	public Element AddPopupPrefab( string assetBundlePath, string fileName, string typeName, Element.LoadType type = Element.LoadType.AssetBundle )
	{
		assetBundlePath += "/";
		Element elem	= new Element();
		elem.type		= Element.LoadType.AssetBundle;
		elem.prefPath	= assetBundlePath;
		elem.fileName	= fileName;
		elem.typeName	= typeName;
		elem.type		= type;
		elemList.Add( elem );

		return elem;
	}

	private Object loadPopupPrefab( Element elem )
	{
		switch( elem.type )
		{
		// Resource loading uses prefPath alone; fileName is used only for bundle loads.
		case Element.LoadType.Resource:
			return Resources.Load( elem.prefPath );
		case Element.LoadType.AssetBundle:
			{
				string abPath	= elem.prefPath;
				List<AssetLoadRequest> reqList	= new List<AssetLoadRequest>();
				reqList.Add( new AssetLoadRequest( elem.fileName, typeof(GameObject) ) );
				// The bundle at prefPath is loaded synchronously, asking only for fileName as a
				// GameObject. The handles are kept in the fields until releaseTempResource runs.
				tempAssets	= ResourceManager.Instance.Load( abPath, reqList, ResourceLoadMode.Immediate, out tempBundle );
				GameObject ret	= ResourceManager.Instance.GetAsset(tempAssets[elem.fileName]) as GameObject;
				releaseTempResource();
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// Releases each asset handle from the last bundle load and then unloads that bundle handle;
	/// the prefab reference already taken is still returned.
	/// </summary>
	private void releaseTempResource()
	{
		if (tempAssets != null)
		{
			foreach (var item in tempAssets)
			{
				ResourceManager.Instance.ReleaseAsset(item.Value);
			}
		}
		if (tempBundle != null)
		{
			ResourceManager.Instance.UnloadAssetBundle(tempBundle, false);
		}
	}	

	private GameObject CreateInstance( GameObject pref )
	{
		// A missing root or camera is logged, and the dereference on the following line then
		// throws.
		GameObject uiRootPopup	= GameObject.Find( "UI Root(Popup)" );
		if( uiRootPopup == null ) {
			Debug.LogError("Not exist [UI Root(Popup)]");
		}
		UICamera uiCamera	= uiRootPopup.transform.GetComponentInChildren<UICamera>();
		if( uiCamera == null ) {
			Debug.LogError("Not exist [UI Root(Popup)/UICamera]");
		}
		// NGUITools.AddChild instantiates the prefab as a child of the camera's GameObject.
		GameObject ret		= NGUITools.AddChild( uiCamera.gameObject, pref );

		return ret;
	}
}
