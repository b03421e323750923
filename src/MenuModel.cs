//
// UIModel
//	描画ﾓﾃﾞﾙ共通
//
//
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads a GameObject asset out of an asset bundle through ResourceManager and instantiates it as
/// the model, optionally parented under a node. Load calls are queued and served by one coroutine,
/// which loads only the newest request. A Destroy that arrives during the bundle stage is deferred
/// until that coroutine sees it.
/// </summary>
public class MenuModel : MonoBehaviour
{
	//======================
	//	[Enum]
	//======================
	// ------------------
	private enum LoadProcessStatus
	{
		/// <summary>
		/// Load starts the coroutine only from this state; the coroutine returns to it when the
		/// queue is empty.
		/// </summary>
		Stundby,		// 待機中
		LoadStart,		// 読込み開始
		BundleLoad,		// バンドルロード中
		AssetLoad,		// アセットロード中
		ModelLoad,		// モデル制作中
		BundleRelease,	// バンドル解放中
		Destroy,		// 破棄中
	};

	// ------------------
	class LoadData
	{
		public string BundlePath;
		public string AssetName;

		/// <summary>
		/// Defaults to empty strings. Load rejects empty paths, so the initial value never matches
		/// a real request.
		/// </summary>
		public LoadData( string bundle = "", string name = "" )
		{
			BundlePath = bundle;
			AssetName = name;
		}

		/// <summary>
		/// Compares both strings by value. This is an overload, not an override of object.Equals,
		/// so it applies only when called with a LoadData argument.
		/// </summary>
		public bool Equals( LoadData obj )
		{
			if( null == obj ) { return false; }
			if( object.ReferenceEquals( this, obj ) ) { return true; }
			return this.BundlePath == obj.BundlePath && this.AssetName == obj.AssetName;
		}
	};

	//======================
	//	[Field]
	//======================
	// 共通
	protected ResourceHandle<AssetBundleResource> m_bundleHandle = null;
	protected ResourceHandle<AssetResource> m_assetHandle = null;
	// GameObject
	protected GameObject m_objModel = null;
	protected GameObject m_objNode = null;
    protected SkinnedMeshRenderer[] renderers;

    // モデル情報
    // ------------------
    private LoadProcessStatus loadProcessState = LoadProcessStatus.Stundby;	// 読込み処理の状態

	// ロード処理キャンセル判定用
	private List<LoadData> loadDataList = new List<LoadData>();
	/// <summary>
	/// The request most recently loaded, used to skip reloading the same asset. DestroyImp resets
	/// it.
	/// </summary>
	private LoadData currentLoadData = new LoadData();


	//======================
	//	[Property]
	//======================
	public bool isBundleLoading { get{ return loadProcessState == LoadProcessStatus.BundleLoad || loadProcessState == LoadProcessStatus.LoadStart; } }




	//======================
	//	[function]
	//======================

	public static T CreateUIModel<T>() where T : MenuModel
	{
        // Creates an empty host object; the requested subclass becomes its component.
        GameObject cloneObject = new GameObject( "UIModelCtrl" );
		return cloneObject.AddComponent<T>();
	}


	public static void DestroyUIModel( MenuModel uiModel )
	{
		if( uiModel != null )
		{
			// Destroy runs first so a pending load is flagged. Object.Destroy then triggers
			// OnDestroy, which calls DestroyImp.
			uiModel.Destroy();
			Object.Destroy( uiModel.gameObject );
		}
	}

	// ------------------
	//	更新処理
	// ------------------
	protected virtual void Update()
	{
	}

	//破棄
	protected virtual void OnDestroy()
	{
		DestroyImp();
	}

	//破棄情報をセットアップ
	public void Destroy()
	{
		// During LoadStart or BundleLoad, teardown only sets a flag. The coroutine acts on it once
		// the bundle wait ends. In every other state, teardown happens at once.
		if( isBundleLoading )
		{
			loadProcessState = LoadProcessStatus.Destroy;

			//アセットロード中にぼろんと破棄されたら見た目が残るので、……
			if(m_objModel!=null)
			{
				// The model stays alive until the coroutine ends, so it is moved 1000 units up,
				// out of view.
				m_objModel.transform.localPosition = Vector3.up*1000f;
			}
		}
		else
		{
			DestroyImp();
		}
	}


	// モデルが作られているかチェック(cengeNodeで外部から作られる場合もあるため)
	public bool IsSetupModel()
	{
		return m_objModel != null;
	}


	//------
	public void SetNode( GameObject node )
	{
		// The node is stored even without a model, so a later CreateModel can use it.
		m_objNode = node;
		if( m_objNode != null && m_objModel != null )
		{
			m_objModel.transform.SetParent(m_objNode.transform);
			m_objModel.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			m_objModel.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			m_objModel.transform.localRotation = Quaternion.identity;
			// The model takes the node's layer so it is drawn with the node.
			UIUtil.SetLayer( m_objNode.layer, m_objModel.transform );
		}
	}

	//------
	public void SetActive( bool isActive )
	{
		if( m_objModel != null )
			m_objModel.SetActive( isActive );
	}

    /*==================================================================================*/
	/* 外部プロトコル
	/*==================================================================================*/
	protected void Load( string bundlePath, string assetName )
	{
		// Null or empty arguments are dropped silently.
		if( bundlePath == null || bundlePath == string.Empty )
		{
			return;
		}
		
		if( assetName == null || assetName == string.Empty )
		{
			return;
		}


		// 必要情報を集める
		loadDataList.Add( new LoadData( bundlePath, assetName ) );

		// 新しい情報の要求か、前回の要求が終っていたら、処理を開始
		if( loadProcessState == LoadProcessStatus.Stundby )
		{
			// If a load is already running, its loop re-reads the list count and picks up this
			// newly appended request.
			StartCoroutine( loadProcessCoroutine() );
		}
	}

	protected virtual void ReleaseAssetBundle()
	{
		if( m_bundleHandle != null )
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnloadAssetBundle( m_bundleHandle, false );
			m_bundleHandle = null;
		}
	}

	protected virtual void ReleaseAsset()
	{
		// UnityちゃんとかロードするとResourcesに残ってるので、使用後に消す
		if( m_assetHandle != null )
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.ReleaseAsset( m_assetHandle );
			m_assetHandle = null;
			//カードでキャラ破棄した際に生存チェックの部分で影カードの破棄が呼ばれなくてキャラカードらしい影が残る現象の対処
			Resources.UnloadUnusedAssets();
		}
	}

	protected virtual void CreateModel()
	{
		if( m_assetHandle == null )
			return;
		if( !m_assetHandle.IsReady )
			return;
			
		// Renderers are cached here so SetModelAlpha can reach them without searching again.
		m_objModel = SingletonMonoBehaviour<ResourceManager>.Instance.Instantiate( m_assetHandle ) as GameObject;
        renderers = m_objModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (m_objNode != null)
		{
			m_objModel.transform.SetParent(m_objNode.transform);
			m_objModel.transform.localPosition = Vector3.zero;
			m_objModel.transform.localScale = Vector3.one;
			m_objModel.transform.localRotation = Quaternion.identity;
			UIUtil.SetLayer( m_objNode.layer, m_objModel.transform );
		}
	}

    #region Matcap用
    /// <summary>
    /// Sets _MatCapColor to white with the given alpha on each cached renderer. Reading
    /// renderer.material gives each renderer its own material instance.
    /// </summary>
    public void SetModelAlpha(float alpha)
    {
        //互換性テスト用
        if (renderers == null)
        {
            return;
        }

        Color c = new Color(1.0f,1.0f,1.0f,alpha);
        foreach( SkinnedMeshRenderer renderer in renderers ){
            renderer.material.SetColor("_MatCapColor", c);
        }
        
    }
    #endregion

    protected virtual void DestroyModel()
	{
		if( m_objModel != null )
		{
			// Object.Destroy takes effect at the end of the frame, so detaching first takes the
			// model off its node immediately.
			m_objModel.transform.parent = null;
            renderers = null;
            Object.Destroy( m_objModel );
			m_objModel = null;
		}
	}






	// ------------------
	//	初期化及び破棄
	// ------------------
	//	終了処理
	private void DestroyImp()
	{
		//	処理情報を初期化
		loadProcessState = LoadProcessStatus.Stundby;
		// A fresh empty request ensures the next Load of the same asset is not skipped as a
		// repeat.
		currentLoadData = new LoadData();

		// Release order: the bundle, then the model instance, then the asset.
		ReleaseAssetBundle();
		DestroyModel();
		ReleaseAsset();
	}

	// ------------------
	//	モデル制作用コルーティン
	// ------------------
	IEnumerator loadProcessCoroutine()
	{
		// Passed to LoadAsset as the load mode for each asset request.
		ResourceLoadMode loadMode = ResourceLoadMode.Immediate;

		//ロード中の判定
		while( loadDataList.Count > 0 )
		{
			// ロード中のフラグを立てる
			loadProcessState = LoadProcessStatus.LoadStart;

			// 最後に読込む予定のデータ以外は無条件削除
			int index = loadDataList.Count - 1;
			// Only the last queued entry is loaded, and it is skipped if it equals the previous
			// load. With A, B and C queued, only C is loaded; all three are then removed. Requests
			// added during the yields sit after index and survive for the next pass.
			if( !currentLoadData.Equals( loadDataList[index] ) )//前回ロード情報と一緒かどうかチェック
			{
				currentLoadData = loadDataList[index];

				// AssetBundleをロード
				loadProcessState = LoadProcessStatus.BundleLoad;
				m_bundleHandle = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetBundle( currentLoadData.BundlePath );
				for(;;)
				{
					// A null handle also ends the wait; the asset stage is then skipped.
					if( m_bundleHandle == null || m_bundleHandle.IsReady ) break;
					yield return null;
				}

				// 途中で破棄された
				if( loadProcessState == LoadProcessStatus.Destroy )
				{
					// Carries out the teardown that Destroy deferred, and ends the coroutine.
					DestroyImp();
					yield break;
				}

				// AssetBundleのロードが終り
				if( m_bundleHandle != null )
				{
					// バンドル中からassetのロード
					loadProcessState = LoadProcessStatus.AssetLoad;
                    m_assetHandle = SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsset(m_bundleHandle, currentLoadData.AssetName, typeof(GameObject), loadMode, currentLoadData.AssetName);
                    for (; ; )
					{
						if( m_assetHandle == null ) break;
						// ロード完了
						if( m_assetHandle.IsReady )
						{
							// モデルの生成
							loadProcessState = LoadProcessStatus.ModelLoad;
							// The old model is removed only once the new asset is ready, so the
							// previous model stays visible while loading.
							DestroyModel();
							CreateModel();
							break;
						}
						yield return null;
					}
				}

				// 使い終わったバンドルを開放
				loadProcessState = LoadProcessStatus.BundleRelease;
				// The bundle and asset handles are released right after instantiation; the
				// instance itself remains.
				ReleaseAssetBundle();
				ReleaseAsset();
			}

			// 使い終わったのでロード情報を削除
			while( index >= 0 )
			{
				// Removes entries from index down to 0, leaving any requests queued after index.
				loadDataList.RemoveAt( index );
				index--;
			}
		}

		// ロード終了
		loadProcessState = LoadProcessStatus.Stundby;
	}
}
