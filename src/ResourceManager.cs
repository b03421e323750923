using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's assets and counts who holds them. Everything comes from the engine's Resources:
/// an asset bundle is the folder of the same path under Resources and its assets are the files in
/// it. Loading Immediate gives a ready handle at once; Async gives a handle whose IsReady turns true
/// when the load has finished. Loaded assets are also registered under an entry name, so they can be
/// instantiated by that name.
/// </summary>
public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
	/// <summary>Assets by entry name.</summary>
	private readonly Dictionary<string, AssetResource> assets = new Dictionary<string, AssetResource>();
	/// <summary>Bundles by path.</summary>
	private readonly Dictionary<string, AssetBundleResource> bundles = new Dictionary<string, AssetBundleResource>();

	protected override void LateAwake()
	{
		// Used by every scene, so it stays across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	// ---- bundles ----

	/// <summary>
	/// Opens the bundle at path (a folder under Resources).
	/// </summary>
	public ResourceHandle<AssetBundleResource> LoadAssetBundle(string path)
	{
		string key = normalizeBundlePath(path);
		AssetBundleResource bundle;
		if (!bundles.TryGetValue(key, out bundle) || bundle.IsDisposed)
		{
			bundle = new AssetBundleResource();
			bundle.Name = key;
			bundle.Path = key;
			bundle.Folder = key;
			bundles[key] = bundle;
		}
		bundle.RefCount++;
		return new ResourceHandle<AssetBundleResource>(bundle);
	}

	/// <summary>
	/// Gives back a bundle handle. With unloadAllLoadedObjects the assets loaded from the bundle are
	/// released too; without it they stay usable.
	/// </summary>
	public void UnloadAssetBundle(ResourceHandle<AssetBundleResource> handle, bool unloadAllLoadedObjects)
	{
		if (handle == null || handle.released || handle.resource == null)
		{
			return;
		}
		handle.released = true;
		AssetBundleResource bundle = handle.resource;
		bundle.RefCount--;
		if (bundle.RefCount <= 0)
		{
			bundle.IsDisposed = true;
			AssetBundleResource current;
			if (bundles.TryGetValue(bundle.Path, out current) && ReferenceEquals(current, bundle))
			{
				bundles.Remove(bundle.Path);
			}
		}
		if (unloadAllLoadedObjects)
		{
			unloadAssetsOf(bundle);
		}
	}

	/// <summary>
	/// Unloads every open bundle.
	/// </summary>
	public void UnloadAssetBundle(bool unloadAllLoadedObjects)
	{
		List<AssetBundleResource> list = new List<AssetBundleResource>(bundles.Values);
		bundles.Clear();
		foreach (AssetBundleResource bundle in list)
		{
			bundle.IsDisposed = true;
			bundle.RefCount = 0;
			if (unloadAllLoadedObjects)
			{
				unloadAssetsOf(bundle);
			}
		}
	}

	// ---- assets ----

	/// <summary>
	/// Loads one asset of a bundle, registered under entryName (the asset name when null).
	/// </summary>
	public ResourceHandle<AssetResource> LoadAsset(ResourceHandle<AssetBundleResource> bundle, string assetName, Type type, ResourceLoadMode mode, string entryName = null)
	{
		AssetBundleResource bundleResource = (bundle != null) ? bundle.resource : null;
		string path = (bundleResource != null) ? bundleResource.GetAssetPath(assetName) : assetName;
		if (string.IsNullOrEmpty(entryName))
		{
			entryName = assetName;
		}
		return loadAsset(path, type, mode, entryName, bundleResource);
	}

	/// <summary>
	/// Opens a bundle and loads the requested assets from it. Returns the handles by entry name.
	/// </summary>
	public Dictionary<string, ResourceHandle<AssetResource>> Load(string bundlePath, List<AssetLoadRequest> requests, ResourceLoadMode mode, out ResourceHandle<AssetBundleResource> bundle)
	{
		bundle = LoadAssetBundle(bundlePath);
		Dictionary<string, ResourceHandle<AssetResource>> result = new Dictionary<string, ResourceHandle<AssetResource>>();
		if (requests == null)
		{
			return result;
		}
		foreach (AssetLoadRequest request in requests)
		{
			if (request == null)
			{
				continue;
			}
			ResourceHandle<AssetResource> handle = LoadAsset(bundle, request.AssetName, request.AssetType, mode, request.EntryName);
			ResourceHandle<AssetResource> old;
			if (result.TryGetValue(request.EntryName, out old))
			{
				ReleaseAsset(old);
			}
			result[request.EntryName] = handle;
		}
		return result;
	}

	/// <summary>
	/// Opens a bundle and loads one asset from it.
	/// </summary>
	public ResourceHandle<AssetResource> Load(string bundlePath, AssetLoadRequest request, ResourceLoadMode mode, out ResourceHandle<AssetBundleResource> bundle)
	{
		bundle = LoadAssetBundle(bundlePath);
		if (request == null)
		{
			return null;
		}
		return LoadAsset(bundle, request.AssetName, request.AssetType, mode, request.EntryName);
	}

	/// <summary>
	/// Loads an asset straight from a Resources path, registered under entryName (the file name of
	/// the path when null).
	/// </summary>
	public ResourceHandle<AssetResource> LoadAssetFromResources(string path, Type type, ResourceLoadMode mode, string entryName = null)
	{
		if (string.IsNullOrEmpty(entryName))
		{
			entryName = fileNameOf(path);
		}
		return loadAsset(path, type, mode, entryName, null);
	}

	/// <summary>
	/// The loaded object of a handle, or null while it is not ready.
	/// </summary>
	public UnityEngine.Object GetAsset(ResourceHandle<AssetResource> handle)
	{
		if (handle == null || !handle.IsReady)
		{
			return null;
		}
		return handle.resource.Asset;
	}

	/// <summary>
	/// A copy of the loaded object of a handle, or null while it is not ready.
	/// </summary>
	public UnityEngine.Object Instantiate(ResourceHandle<AssetResource> handle)
	{
		UnityEngine.Object asset = GetAsset(handle);
		if (asset == null)
		{
			return null;
		}
		return UnityEngine.Object.Instantiate(asset);
	}

	/// <summary>
	/// A copy of the asset registered under entryName, or null when none is loaded.
	/// </summary>
	public UnityEngine.Object Instantiate(string entryName)
	{
		AssetResource resource;
		if (string.IsNullOrEmpty(entryName) || !assets.TryGetValue(entryName, out resource) || !resource.IsReady)
		{
			Debug.LogError("ResourceManager: no asset loaded as " + entryName);
			return null;
		}
		UnityEngine.Object asset = resource.Asset;
		if (asset == null)
		{
			return null;
		}
		return UnityEngine.Object.Instantiate(asset);
	}

	/// <summary>
	/// Gives back an asset handle. The asset is dropped when no handle holds it any more.
	/// </summary>
	public void ReleaseAsset(ResourceHandle<AssetResource> handle)
	{
		if (handle == null || handle.released || handle.resource == null)
		{
			return;
		}
		handle.released = true;
		AssetResource resource = handle.resource;
		resource.RefCount--;
		if (resource.RefCount <= 0)
		{
			disposeAsset(resource);
		}
	}

	// ---- inside ----

	private ResourceHandle<AssetResource> loadAsset(string path, Type type, ResourceLoadMode mode, string entryName, AssetBundleResource bundle)
	{
		if (type == null)
		{
			type = typeof(UnityEngine.Object);
		}
		if (string.IsNullOrEmpty(entryName))
		{
			entryName = path;
		}

		AssetResource resource;
		if (assets.TryGetValue(entryName, out resource) && !resource.IsDisposed && resource.Path == path && resource.AssetType == type)
		{
			// Already loaded (or loading) under this name: share it.
			resource.RefCount++;
			return new ResourceHandle<AssetResource>(resource);
		}

		resource = new AssetResource();
		resource.Name = entryName;
		resource.Path = path;
		resource.AssetType = type;
		resource.Bundle = bundle;
		resource.RefCount = 1;
		if (mode == ResourceLoadMode.Async)
		{
			resource.request = Resources.LoadAsync(path, type);
			if (resource.request == null)
			{
				resource.loaded = true;
			}
		}
		else
		{
			resource.asset = Resources.Load(path, type);
			resource.loaded = true;
		}
		if (mode == ResourceLoadMode.Immediate && resource.asset == null)
		{
			Debug.LogWarning("ResourceManager: not found " + path);
		}

		// A different asset under the same name replaces the old registration; holders of the old
		// handle keep their asset.
		assets[entryName] = resource;
		return new ResourceHandle<AssetResource>(resource);
	}

	private void disposeAsset(AssetResource resource)
	{
		resource.IsDisposed = true;
		resource.RefCount = 0;
		AssetResource current;
		if (assets.TryGetValue(resource.Name, out current) && ReferenceEquals(current, resource))
		{
			assets.Remove(resource.Name);
		}
		resource.asset = null;
		resource.request = null;
	}

	private void unloadAssetsOf(AssetBundleResource bundle)
	{
		List<AssetResource> list = new List<AssetResource>();
		foreach (AssetResource resource in assets.Values)
		{
			if (ReferenceEquals(resource.Bundle, bundle))
			{
				list.Add(resource);
			}
		}
		foreach (AssetResource resource in list)
		{
			disposeAsset(resource);
		}
	}

	private static string normalizeBundlePath(string path)
	{
		string key = (path ?? string.Empty).Replace('\\', '/').Trim('/');
		// Bundles named ".../dummy" stand for the folder that holds them.
		if (key == "dummy")
		{
			return string.Empty;
		}
		if (key.EndsWith("/dummy"))
		{
			key = key.Substring(0, key.Length - "/dummy".Length);
		}
		return key;
	}

	private static string fileNameOf(string path)
	{
		string p = (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
		int pos = p.LastIndexOf('/');
		return pos >= 0 ? p.Substring(pos + 1) : p;
	}
}
