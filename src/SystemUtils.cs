using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Small helpers used across the game.
/// </summary>
public class SystemUtils
{
	/// <summary>
	/// Folder where downloaded files are kept (under the persistent data folder); made when missing.
	/// </summary>
	public static string GetAssetSavePath()
	{
		string path = Path.Combine(Application.persistentDataPath, "AssetData").Replace('\\', '/');
		try
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("GetAssetSavePath : " + ex.Message);
		}
		return path;
	}

	/// <summary>
	/// Time from 'from' to 'to' (to - from): positive when 'to' is later. Called as
	/// (deadline, now) for the time left and as (now, past) for the time passed.
	/// </summary>
	public static TimeSpan GetTimeDifference(DateTime to, DateTime from)
	{
		return to - from;
	}

	/// <summary>
	/// Dictionary key of a master data row made of several columns: the values joined with "_", as
	/// the CSV parser builds them (e.g. 3, 2 gives "3_2").
	/// </summary>
	public static string MakePrimaryKey<T>(params T[] keys)
	{
		if (keys == null)
		{
			return string.Empty;
		}
		string[] parts = new string[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			parts[i] = (keys[i] == null) ? string.Empty : keys[i].ToString();
		}
		return string.Join("_", parts);
	}

	public static string MakePrimaryKey(params object[] keys)
	{
		return MakePrimaryKey<object>(keys);
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T tmp = a;
		a = b;
		b = tmp;
	}
}
