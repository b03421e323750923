using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device-side settings file: numbered settings, the ids of the guide tweets already shown, and
/// the digests of the downloaded files. Kept apart from the user data file, which is rewritten
/// whole on every save.
/// </summary>
public class SaveDataSetting : SaveDataBase
{
	public enum Type
	{
		/// <summary>Total runs when the movie guide tweet was last shown (0: never).</summary>
		LastPlacementShow,
	}

	private const string settingTag = "setting";
	private const string guidTweetTag = "guidTweetHistory";
	private const string fileHashTag = "fileHash";
	private const string versionTag = "version";

	private Dictionary<string, int> settings = new Dictionary<string, int>();
	private List<int> guidTweetHistory = new List<int>();
	private Dictionary<string, string> fileHashes = new Dictionary<string, string>();

	public SaveDataSetting()
	{
		fileName = "SaveDataSetting";
		filePassWord = "SAVE_FILE_PASSWORD_PLACEHOLDER";
		fileVersion = "1.0.0";
	}

	/// <summary>
	/// Whether the settings file exists.
	/// </summary>
	public bool CheckData()
	{
		return dataCheck(versionTag);
	}

	/// <summary>
	/// Reads the file; returns false (and keeps empty values) when it is missing or unreadable.
	/// </summary>
	public bool Load()
	{
		if (!IsExistFile())
		{
			return false;
		}
		try
		{
			using (ES2Reader reader = ES2Reader.Create(fileName, Setting))
			{
				if (reader.TagExists(settingTag))
				{
					settings = reader.Read<Dictionary<string, int>>(settingTag) ?? new Dictionary<string, int>();
				}
				if (reader.TagExists(guidTweetTag))
				{
					guidTweetHistory = reader.Read<List<int>>(guidTweetTag) ?? new List<int>();
				}
				if (reader.TagExists(fileHashTag))
				{
					fileHashes = reader.Read<Dictionary<string, string>>(fileHashTag) ?? new Dictionary<string, string>();
				}
			}
			return true;
		}
		catch (Exception ex)
		{
			Debug.Log("ES2 Reader Error : " + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Writes the whole file.
	/// </summary>
	public void Save()
	{
		using (ES2Writer writer = ES2Writer.Create(fileName, Setting))
		{
			try
			{
				writer.Write(fileVersion, versionTag);
				writer.Write(settings, settingTag);
				writer.Write(guidTweetHistory, guidTweetTag);
				writer.Write(fileHashes, fileHashTag);
				writer.Save(false);
			}
			catch (Exception ex)
			{
				Debug.Log("ES2 Writer Error : " + ex.Message);
			}
		}
	}

	public int GetSetting(Type type)
	{
		int value;
		return settings.TryGetValue(type.ToString(), out value) ? value : 0;
	}

	public void SetSetting(Type type, int value)
	{
		settings[type.ToString()] = value;
	}

	public List<int> GuidTweetHistory
	{
		get { return new List<int>(guidTweetHistory); }
	}

	public void AddGuidTweetHistory(int id)
	{
		if (!guidTweetHistory.Contains(id))
		{
			guidTweetHistory.Add(id);
		}
	}

	public void ClearGuidTweetHistory()
	{
		guidTweetHistory.Clear();
	}

	public string GetFileHash(string path)
	{
		string hash;
		return (path != null && fileHashes.TryGetValue(path, out hash)) ? hash : string.Empty;
	}

	public void SetFileHash(string path, string hash)
	{
		if (path == null)
		{
			return;
		}
		fileHashes[path] = hash ?? string.Empty;
	}
}
