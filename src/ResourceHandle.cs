using System;
using UnityEngine;

/// <summary>
/// Something ResourceManager has loaded and keeps count of.
/// </summary>
public abstract class ResourceBase
{
	/// <summary>Name the resource is registered under.</summary>
	public string Name { get; internal set; }
	/// <summary>Path of the resource under Resources.</summary>
	public string Path { get; internal set; }
	/// <summary>How many handles hold it.</summary>
	public int RefCount { get; internal set; }
	/// <summary>True once released or unloaded.</summary>
	public bool IsDisposed { get; internal set; }

	public abstract bool IsReady { get; }
}

/// <summary>
/// An asset bundle. Bundles are folders under Resources here: the bundle path names the folder
/// (or, for a bundle of one file, the file itself) and its assets are the files in it.
/// </summary>
public class AssetBundleResource : ResourceBase
{
	/// <summary>Folder under Resources that holds the bundle's assets.</summary>
	public string Folder { get; internal set; }

	public override bool IsReady
	{
		get { return !IsDisposed; }
	}

	/// <summary>
	/// Resources path of an asset of this bundle.
	/// </summary>
	public string GetAssetPath(string assetName)
	{
		string name = assetName ?? string.Empty;
		int dot = name.LastIndexOf('.');
		int slash = name.LastIndexOf('/');
		if (dot > 0 && dot > slash)
		{
			name = name.Substring(0, dot);
		}
		string folder = Folder ?? string.Empty;
		if (folder.Length == 0)
		{
			return name;
		}
		// A bundle made of one file: the asset is the bundle's own path.
		string last = folder;
		int pos = folder.LastIndexOf('/');
		if (pos >= 0)
		{
			last = folder.Substring(pos + 1);
		}
		if (last == name)
		{
			return folder;
		}
		int lastDot = last.LastIndexOf('.');
		if (lastDot > 0 && last.Substring(0, lastDot) == name)
		{
			return folder.Substring(0, folder.Length - (last.Length - lastDot));
		}
		return folder + "/" + name;
	}
}

/// <summary>
/// One loaded asset (prefab, text, sound ...).
/// </summary>
public class AssetResource : ResourceBase
{
	public Type AssetType { get; internal set; }
	/// <summary>The bundle it came from, or null for a plain Resources load.</summary>
	public AssetBundleResource Bundle { get; internal set; }

	internal ResourceRequest request;
	internal UnityEngine.Object asset;
	internal bool loaded;

	/// <summary>
	/// The loaded object, or null while loading or when nothing was found.
	/// </summary>
	public UnityEngine.Object Asset
	{
		get
		{
			poll();
			return asset;
		}
	}

	public override bool IsReady
	{
		get
		{
			if (IsDisposed)
			{
				return false;
			}
			poll();
			return loaded;
		}
	}

	private void poll()
	{
		if (!loaded && request != null && request.isDone)
		{
			asset = request.asset;
			request = null;
			loaded = true;
		}
	}
}

/// <summary>
/// What a caller of ResourceManager holds for a loaded resource. Give it back with ReleaseAsset or
/// UnloadAssetBundle.
/// </summary>
public class ResourceHandle<T> where T : ResourceBase
{
	internal T resource;
	internal bool released;

	internal ResourceHandle(T resource)
	{
		this.resource = resource;
	}

	public string Name
	{
		get { return resource != null ? resource.Name : string.Empty; }
	}

	public bool IsReady
	{
		get { return !released && resource != null && resource.IsReady; }
	}

	public override string ToString()
	{
		return "ResourceHandle<" + typeof(T).Name + ">(" + Name + ")";
	}
}

/// <summary>
/// One asset asked of a bundle: its name in the bundle, its type and the entry name it is
/// registered under (the asset name when none is given).
/// </summary>
public class AssetLoadRequest
{
	public string AssetName { get; set; }
	public Type AssetType { get; set; }
	public string EntryName { get; set; }

	public AssetLoadRequest(string assetName)
		: this(assetName, typeof(UnityEngine.Object), null)
	{
	}

	public AssetLoadRequest(string assetName, Type assetType)
		: this(assetName, assetType, null)
	{
	}

	public AssetLoadRequest(string assetName, Type assetType, string entryName)
	{
		AssetName = assetName;
		AssetType = assetType ?? typeof(UnityEngine.Object);
		EntryName = string.IsNullOrEmpty(entryName) ? assetName : entryName;
	}
}
