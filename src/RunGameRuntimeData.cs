using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the run game load scene prepares for the run scene: the loaded assets by entry name, the
/// map data and the skills the quest start granted. The run scene unloads the assets and
/// destroys this object when it ends.
/// </summary>
public class RunGameRuntimeData : SingletonMonoBehaviour<RunGameRuntimeData>
{
	private Dictionary<string, ResourceHandle<AssetResource>> assetResourceHandles = new Dictionary<string, ResourceHandle<AssetResource>>();

	/// <summary>読込んだアセット (by entry name)</summary>
	public Dictionary<string, ResourceHandle<AssetResource>> AssetResourceHandles
	{
		get { return assetResourceHandles; }
	}

	private MapData mapData;

	/// <summary>マップデータ (the master data's map data unless one was set)</summary>
	public MapData MapData
	{
		get { return !ReferenceEquals(mapData, null) ? mapData : SingletonBase<Data.MasterData>.Instance.MapData; }
		set { mapData = value; }
	}

	/// <summary>
	/// Made by the load scene and read by the run scene, which destroys it when the run ends.
	/// </summary>
	protected override void LateAwake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>この走りで使うスキル</summary>
	public Network.Api.DataModel.Skill[] skills = new Network.Api.DataModel.Skill[0];

	/// <summary>
	/// Starts loading an asset of a bundle and keeps its handle under entryName (the asset name
	/// when none is given). Loading the same entry again replaces the handle after releasing the
	/// old one.
	/// </summary>
	public void LoadAsset(ResourceHandle<AssetBundleResource> bundle, string assetName, Type assetType, string entryName = null)
	{
		if (entryName == null)
		{
			entryName = assetName;
		}
		ResourceManager resourceManager = SingletonMonoBehaviour<ResourceManager>.Instance;
		ResourceHandle<AssetResource> handle = resourceManager.LoadAsset(bundle, assetName, assetType, ResourceLoadMode.Async, entryName);
		ResourceHandle<AssetResource> old;
		if (assetResourceHandles.TryGetValue(entryName, out old) && old != null && old != handle)
		{
			resourceManager.ReleaseAsset(old);
		}
		assetResourceHandles[entryName] = handle;
	}

	/// <summary>
	/// Releases every asset loaded for the run.
	/// </summary>
	public void UnloadAsset()
	{
		if (ResourceManager.IsExist)
		{
			ResourceManager resourceManager = SingletonMonoBehaviour<ResourceManager>.Instance;
			foreach (ResourceHandle<AssetResource> handle in assetResourceHandles.Values)
			{
				if (handle != null)
				{
					resourceManager.ReleaseAsset(handle);
				}
			}
		}
		assetResourceHandles.Clear();
	}
}
